/*
 * When an entity is removed, checks whether it is the current main target and, if so, sends a
 * target selection request with null data.
 */
using Bigpoint.Core.Mvc.Controller;
using Bigpoint.Core.Mvc.Messaging;

public class EntityRemovedAction : Action<Message>
{
	private TargetSelectionDataProvider selectionDataProvider;

	public EntityRemovedAction()
	{ }

	public override void Execute(IMessage<Message> message)
	{
		selectionDataProvider = (TargetSelectionDataProvider)OwnerFacade.FetchDataProvider("TargetSelectionProvider");
		// Data that is not an ISpaceEntity becomes null here.
		ISpaceEntity entity = message.Data as ISpaceEntity;

		if (selectionDataProvider.GetMainTarget() == entity)
		{
			FacadeFactory.GetInstance().SendMessage(Message.SelectTargetRequest, null);
		}
	}
}
