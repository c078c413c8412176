/*
 * Keeps at most one FeatureMovie active. Showing a new feature hides an unfinished previous one,
 * and Update advances the current movie until it reports IsEnd, then drops it.
 */
using UnityEngine;
namespace Assets.Scripts.extension.sprite.skill {
    public class FeatureManager {
        private CommandChannel _channel;
        private FeatureMovie _currentMovie;
        public FeatureManager(CommandChannel channel) {
            _channel=channel;
        }
        public FeatureMovie ShowFeature(SkillInfo skillInfo) {
            // Skills without feature ids return null and leave any running movie alone.
            if (skillInfo.featureIDs==null||skillInfo.featureIDs.Length<=0) {
                return null;
            }
            if (_currentMovie != null && !_currentMovie.IsEnd) {
                _currentMovie.HideFeature();
            }
            _currentMovie = new FeatureMovie(_channel,skillInfo);
            return _currentMovie;

        }

        public void Update(float deltaTime) {
            if (_currentMovie != null) {
                if (!_currentMovie.IsEnd) {
                    _currentMovie.Update(deltaTime);
                }else {
                    _currentMovie = null;
                }
            }
        }
        public void Clear() {
            // Only an unfinished movie is destroyed; a finished one is just released.
            if (_currentMovie != null && !_currentMovie.IsEnd ) {
                _currentMovie.Destroy();
            }
            _currentMovie = null;
        }

        public void Destroy() {
            Clear();
            _channel = null;
        }
        
    }
}
