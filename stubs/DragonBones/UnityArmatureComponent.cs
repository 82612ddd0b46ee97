// Stand-in for the DragonBones runtime's armature behaviour (namespace DragonBones): it renders nothing, it only carries the animation player.
using UnityEngine;

namespace DragonBones {
    public class UnityArmatureComponent : MonoBehaviour {
        Animation _animation;

        // Each component has its own player; a clone made by Instantiate gets a fresh one rather than the original's.
        public Animation animation {
            get {
                if (_animation == null || _animation.armature != this) {
                    _animation = new Animation(this);
                }
                return _animation;
            }
        }
    }
}
