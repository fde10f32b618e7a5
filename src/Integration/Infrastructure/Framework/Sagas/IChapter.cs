/*
 * Three lifecycle callbacks for a chapter: created, set as current, and transitioned to.
 */
namespace Infrastructure.Framework.Sagas
{
    public interface IChapter
    {
        void OnCreated();

        void OnSetCurrent();

        void OnTransitionedTo();
    }
}
