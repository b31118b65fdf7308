/*
 * Creates one shared EffectCatalogue on the first GetInstance call and returns that same object
 * afterward, without loading its settings.
 */
using Assets.Scripts.EffectSystem;

public class EffectCatalogueFactory
{
    private static EffectCatalogue effectCatalogue;

    public static EffectCatalogue GetInstance()
    {
        if (EffectCatalogueFactory.effectCatalogue == null)
        {
            EffectCatalogueFactory.effectCatalogue = new EffectCatalogue();    
        }
        
        return EffectCatalogueFactory.effectCatalogue;
    }
}
