/*
 * Passes messages to a RadiationOverlay view. On LocalizationReady it creates the overlay under
 * the center bar, localizes it and hides it. On a new level it hides the overlay and removes it
 * from the combat GUI, and it adds the overlay back once the loading screen is destroyed. Vital
 * point updates and radiation level changes are forwarded to the view.
 */
using Bigpoint.Core.Mvc.View;
using Bigpoint.Core.Mvc.Messaging;
using UnityEngine;


public class RadiationMediator : View<Message>
{
    public const string NAME = "RadiationMediator";

    private RadiationOverlay view;

    public RadiationMediator() : base(NAME) { }

    public override void OnAfterAttach()
    {
        AddMessageInterest(Message.LocalizationReady);
        AddMessageInterest(Message.LoadNewLevel);
        AddMessageInterest(Message.LoadingScreenDestroyed);
        AddMessageInterest(Message.VitalPointsUpdate);
        AddMessageInterest(Message.RadiationLevelChanged);
    }

    public override void ReceiveMessage(IMessage<Message> message)
    {
        // Every case except RadiationLevelChanged uses view without a null check, so
        // LocalizationReady must arrive before those messages.
        switch (message.Id)
        {
            case Message.LocalizationReady:
                CreateView();
                break;
            case Message.LoadNewLevel:
                view.gameObject.SetActive(false);
                OwnerFacade.SendMessage(Message.RemoveFromCombatGui, view);
                break;
            case Message.LoadingScreenDestroyed:
                OwnerFacade.SendMessage(Message.AddToCombatGui, view);
                break;
            case Message.VitalPointsUpdate:
                // The data is a pair of floats, passed on as First and Second.
                var vitalPoints = (Tuple<float, float>)message.Data;
                view.UpdatePoints(vitalPoints.First, vitalPoints.Second);
                break;
            case Message.RadiationLevelChanged:
                if (view != null)
                    view.ChangeRadiationLevel((RadiationLevel)(int)message.Data);
                break;
        }
    }

    private void CreateView()
    {
        GameObject radiationOverlay = UguiTools.CreateChild("RadiationOverlay", AccordeonCenterbarUgui.Instance.transform);
        view = radiationOverlay.GetComponent<RadiationOverlay>();
        view.Localize();
        radiationOverlay.SetActive(false);
    }
}
