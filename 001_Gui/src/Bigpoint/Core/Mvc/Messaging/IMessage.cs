/*
 * A message contract: an id of type T and a data object that receivers may replace.
 */
namespace Bigpoint.Core.Mvc.Messaging
{
    public interface IMessage<T>
    {
        T Id { get; }

        object Data { get; set; }
    }
}
