/*
 * Lets a child keyframe report a time change to its host, giving the keyframe's id and kind.
 */
namespace ObsaDex.SelnozoStudio.EditorInterfaces
{
    using ObsaDex.SelnozoStudio.EditorDataTypes;

    public interface IKeyframeHost
    {
        void OnChildKeyframeTimeChanged(ObjectId keyframeId, KeyframeType keyframeType);
    }
}
