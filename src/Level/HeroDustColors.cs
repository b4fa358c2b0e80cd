/*
 * Asset holding two colors each for dust clouds and sands, exposed read-only. HeroDust uses each
 * pair as the range of a particle start color.
 */
using UnityEngine;

namespace Zenritix.Level
{
    [CreateAssetMenu(menuName = "Zenritix/DustColors")]
    public class HeroDustColors : ScriptableObject
    {
        /// <summary>
        /// Each numbered pair forms the two ends of one random color range.
        /// </summary>
        [SerializeField]
        private Color _cloudsColor1;
        [SerializeField]
        private Color _cloudsColor2;
        [SerializeField]
        private Color _sandsColor1;
        [SerializeField]
        private Color _sandsColor2;

        public Color CloudsColor1
        {
            get
            {
                return _cloudsColor1;
            }
        }
        public Color CloudsColor2
        {
            get
            {
                return _cloudsColor2;
            }
        }
        public Color SandsColor1
        {
            get
            {
                return _sandsColor1;
            }
        }
        public Color SandsColor2
        {
            get
            {
                return _sandsColor2;
            }
        }
    }
}
