/*
 * On each enable, sets the start colors of the cloud and sand particle systems to random picks
 * between the two colors that the level config's dust palette gives for each.
 */
using Belmera.Game.Level;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Zenritix.Level
{
    public class HeroDust : MonoBehaviour
    {
        [SerializeField]
        private ParticleSystem _clouds;
        [SerializeField]
        private ParticleSystem _sands;

        private void OnEnable()
        {
            ZenritixLevelConfig levelConfig = (ZenritixLevelConfig)SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig;

            // The main module is a struct that writes through to its particle system, so assigning
            // to this local copy changes the system.
            ParticleSystem.MainModule cloudMainModule = _clouds.main;
            cloudMainModule.startColor = new ParticleSystem.MinMaxGradient(levelConfig.HeroDustColors.CloudsColor1, levelConfig.HeroDustColors.CloudsColor2);

            ParticleSystem.MainModule sandsMainModule = _sands.main;
            sandsMainModule.startColor = new ParticleSystem.MinMaxGradient(levelConfig.HeroDustColors.SandsColor1, levelConfig.HeroDustColors.SandsColor2);
        }
    }
}
