using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Belmera.Common.Profiles;
using Belmera.Common.SceneManagement;
using Belmera.Utils;
using Belmera.Utils.Singleton;

namespace Zenritix.UI
{
    public class Splash : MonoBehaviour
    {
        private class SplashImage
        {
            public String ImageName;
            public Single Duration;
            public Sprite Image;
            public Boolean Stretch;
        }

        #region Inspector
        [SerializeField]
        private SceneField _mainScene;

        [SerializeField]
        private Image _logo;
        #endregion

        #region Private members
        private Queue<SplashImage> _splashes;
        #endregion

        #region MonoBehaviour
        private void OnEnable()
        {
            var profileCountry = "SE";
            #if CHINA_VERSION
            profileCountry = "CE";
            #endif
            ProfileManager.ProfilesPath = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ),
                Path.Combine( "NorthwindPublishing", Path.Combine( "ContosoStudio", Path.Combine( "RugTales", profileCountry ) ) ) );
            var activeProfile = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ZenritixPlayerProfile>();
            if ( activeProfile == null )
            {
                SceneSingleton<ProfileManager>.Instance.SetActiveProfile<ZenritixPlayerProfile>( String.Empty );
            }
            _splashes = new Queue<SplashImage>();
            var splashConfigPath = Path.Combine( Path.Combine( Application.streamingAssetsPath, "Splash" ), "config.csv" );
            var config = File.ReadAllLines( splashConfigPath );
            foreach ( var line in config )
            {
                if ( line.Length == 0 || line[0] == '#' )
                {
                    continue;
                }
                var fields = line.Split( new[] { ';' } );
                var splash = new SplashImage()
                {
                    ImageName = fields[0],
                    Duration = Single.Parse( fields[1], CultureInfo.InvariantCulture ),
                    Stretch = Boolean.Parse( fields[2] )
                };
                _splashes.Enqueue( splash );
            }
            StartCoroutine( LoadSplashes( _splashes ) );
        }
        #endregion

        #region Routines
        private IEnumerator LoadSplashes( IEnumerable<SplashImage> splashes )
        {
            foreach ( var splash in splashes )
            {
                var path = "file://" + Path.Combine( Application.streamingAssetsPath, "Splash/" + splash.ImageName );
                WWW localFile = new WWW( path );
                yield return localFile;
                var texture = localFile.texture;
                splash.Image = Sprite.Create( texture, new Rect( 0, 0, texture.width, texture.height ), Vector2.zero );
            }
            StartCoroutine( ShowNextSplash() );
        }

        private IEnumerator ShowNextSplash()
        {
            while ( _splashes.Count > 0 )
            {
                var splash = _splashes.Dequeue();
                _logo.sprite = splash.Image;
                if ( splash.Stretch )
                {
                    _logo.rectTransform.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, ( transform as RectTransform ).rect.width );
                    _logo.rectTransform.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, ( transform as RectTransform ).rect.height );
                }
                else
                {
                    _logo.SetNativeSize();
                }
                _logo.DOFade( 1, 0.5f );
                yield return new WaitForSeconds( splash.Duration );
                _logo.DOFade( 0, 0.5f );
                yield return new WaitForSeconds( 1 );
            }
            SceneSingleton<SceneSwitcher>.Instance.SwitchScene( _mainScene );
        }
        #endregion
    }
}
