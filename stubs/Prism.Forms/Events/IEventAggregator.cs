// Stand-in for Prism.Events.IEventAggregator (Prism.Forms): the container hands one shared instance to the
// view models that take it; the app publishes no events through it.
namespace Prism.Events
{
    public interface IEventAggregator
    {
    }

    internal sealed class EventAggregator : IEventAggregator
    {
    }
}
