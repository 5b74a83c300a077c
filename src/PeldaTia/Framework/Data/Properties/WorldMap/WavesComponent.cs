/*
 * Empty type with no fields or behavior.
 */
namespace PeldaTia.Framework.Data.Properties.WorldMap
{
    public class WavesComponent
    {
        public WavesComponent()
        {
        }
    }
}
