namespace DZ_RPG_Engine
{
    /// <summary>
    /// One object a character carries and the slot it is carried in.
    /// </summary>
    public class CarredObject
    {
        public CarredObject(CarringType usedClosingType, RPGGameObject carredRPGGameObject)
        {
            UsedClosingType = usedClosingType;
            CarredRPGGameObject = carredRPGGameObject;
        }

        public CarringType UsedClosingType { get; internal set; }
        public RPGGameObject CarredRPGGameObject { get; private set; }
    }
}
