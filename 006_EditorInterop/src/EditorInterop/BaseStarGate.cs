/*
 * Abstract base whose subclasses each return a BaseGate for timeline, mixer and track access.
 */
namespace EditorInterop
{

    public abstract class BaseStarGate
    {


        public abstract BaseGate GetTimelineGate();





        public abstract BaseGate GetMixerGate();





        public abstract BaseGate GetTrackGate();





        public BaseStarGate()
        {
        }


    }
}
