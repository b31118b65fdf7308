/*
 * Fills the content area of an event foldout with task details. Each Show call first destroys the
 * existing child objects, and ShowEventCompleted also switches the parent foldout's click handler
 * to closing the event. GetTaskIcon picks the defend icon for events owned by the player's own
 * faction and the attack icon for all others.
 */
using UnityEngine;

public class DynamicEventTracker : MonoBehaviour
{
    private const string ATTACK_ICON_PATH = "GUI/DynamicEvents/icon_attack";
    private const string DEFEND_ICON_PATH = "GUI/DynamicEvents/icon_defend";
    public EventFoldOutWidget parentFoldout;
    
    protected UILabel taskDescriptionLabel;
    
    
    public void ShowProtectTask(SectorEventProtectTask task, Faction OwnerFaction)
    {
        RemoveChildren();
    }    
    
    
    public void ShowEventCompleted(SectorEventState eventState,Faction OwnerFaction, SectorEventReward reward)
    {
        RemoveChildren();
        parentFoldout.ActivateCloseButton();    
    }

    public Texture2D GetTaskIcon(SectorEvent sectorEvent )
    {
        return Game.Me.Faction == sectorEvent.OwnerFaction ? ResourceLoader.Load<Texture2D>(DEFEND_ICON_PATH) : ResourceLoader.Load<Texture2D>(ATTACK_ICON_PATH);
    }
    public void RemoveChildren()
    {
        foreach(Transform child in transform)
        {
            Destroy(child.gameObject);
        }                
    }

}
