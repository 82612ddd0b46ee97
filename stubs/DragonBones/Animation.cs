// Stand-in for the DragonBones runtime's animation player (namespace DragonBones): it records what is played. Nothing is drawn, so a play
// with a finite count is over at once; a looping play (playTimes 0 or -1) never completes.
namespace DragonBones {
    public class Animation {
        internal readonly UnityArmatureComponent armature;

        public Animation(UnityArmatureComponent armature) {
            this.armature = armature;
        }

        // Name of the last animation played; null plays the armature's default animation.
        public string lastAnimationName { get; private set; }
        public int playTimes { get; private set; }
        public bool isCompleted { get; private set; }

        public void Play(string animationName = null, int playTimes = -1) {
            lastAnimationName = animationName;
            this.playTimes = playTimes;
            isCompleted = playTimes > 0;
        }
    }
}
