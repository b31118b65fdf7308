// Names an item container in a move request; writing it puts the container's tag (and id) on
// the wire.
public interface IContainerID : IProtocolWrite
{
    ContainerType GetContainerType();
}
