// Stand-in for Digital Ruby's ThunderAndLightning: the light settings of a bolt (no light is made).
namespace DigitalRuby.ThunderAndLightning
{
    public class LightningLightParameters
    {
    }
}
