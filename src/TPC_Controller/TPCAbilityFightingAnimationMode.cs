/*
 * The condition is nonzero only when HoldAnimationType is 1 or 2, in which case it returns bit 3
 * (value 8). Start sets the animator's WalkingStyle to 1 and turns TransAnimations off; Exit puts
 * back 0 and true.
 */
namespace TPC_Controller
{
    public class TPCAbilityFightingAnimationMode : TPCAbstractAbility 
    {
        public TPCAbilityFightingAnimationMode(DataTPC data) : base(data) 
        { }

        public override int Codition()
        {
            if( _tpcData.HoldAnimationType == 1 || _tpcData.HoldAnimationType == 2)
            {
                return 1 << 3;
            }
            return 0;
        }

        protected override void Start() 
        {
            _tpcData.AnimatorTPC.SetFloat("WalkingStyle", 1f);
            _tpcData.AnimatorTPC.SetBool("TransAnimations", false);
        }

        protected override void Exit() 
        {
            _tpcData.AnimatorTPC.SetFloat("WalkingStyle", 0f);
            _tpcData.AnimatorTPC.SetBool("TransAnimations", true);
        }

        protected override void FixedUpdate(float deltaTime) 
        { }
    }
}
