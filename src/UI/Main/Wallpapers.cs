/*
 * Shows a browsable gallery of PNG wallpapers read from the Wallpapers folder under
 * StreamingAssets. Awake collects the file paths and starts a coroutine that loads each file into
 * the Sprite slot with the same index, so _wallpapersNames[i] and _wallpapers[i] describe the same
 * file. Show and Scroll display the sprite at _currentIndex. SaveWallpaper copies the file at that
 * same index into a product-named folder under the user's documents, then opens a confirmation
 * window.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Belmera.Common.Events;
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class Wallpapers : Window
    {
        [SerializeField]
        private Image _image;
        
        [SerializeField]
        private Window _confirmationWindow;
        
        private string[] _wallpapersNames;
        private Sprite[] _wallpapers;
        
        private int _currentIndex;

        private void Awake()
        {
            var wallpapersDirectory = Path.Combine(Application.streamingAssetsPath, "Wallpapers");
            // The filter lowercases the whole path before the suffix check, so both .png and .PNG
            // files pass.
            _wallpapersNames = Directory.GetFiles(wallpapersDirectory, "*.*")
                .Where(file => file.ToLower().EndsWith("png")).ToArray();
            _wallpapers = new Sprite[_wallpapersNames.Length];

            StartCoroutine(LoadImages());
        }

        private IEnumerator LoadImages()
        {
            for (var i = 0; i < _wallpapersNames.Length; ++i)
            {
                var imagePath = _wallpapersNames[i];
                var localFile = new WWW("file://" + imagePath);

                // Yielding the WWW waits until the file read finishes; until its load completes, a
                // slot holds null, so showing it earlier leaves the Image without a sprite.
                yield return localFile;

                // The 1x1 size is only a starting value, because LoadImageIntoTexture resizes the
                // texture to fit the loaded image.
                var tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                localFile.LoadImageIntoTexture(tex);

                var sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), Vector2.zero);

                _wallpapers[i] = sprite;
                localFile.Dispose();
                
                // A LocalizationComplete event goes out after every loaded image, not just once at
                // the end.
                EventManager.Instance.DispatchEvent(
                    new LocalizationEvent(LocalizationEventType.LocalizationComplete));
            }
        }

        public override void Show()
        {
            base.Show();
            
            ShowCurrent();
        }

        public void Scroll(int direction)
        {
            // The index wraps at both ends: with 4 files, index 0 minus 1 becomes 3, and index 3
            // plus 1 becomes 0.
            _currentIndex += direction;

            if (_currentIndex < 0)
            {
                _currentIndex = _wallpapersNames.Length - 1;
            }
            else if (_currentIndex > _wallpapersNames.Length - 1)
            {
                _currentIndex = 0;
            }
            
            ShowCurrent();
        }

        public void SaveWallpaper()
        {
            var destFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            if (Application.platform == RuntimePlatform.OSXPlayer
                || Application.platform == RuntimePlatform.OSXEditor)
            {
                // On the macOS player and editor, a Documents subfolder is appended to the
                // MyDocuments path before the product-name folder is added.
                destFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Documents");
            }

            destFolder = Path.Combine(destFolder, Application.productName);
            
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }
            
            // Overwrite is on, so saving the same wallpaper twice replaces the earlier copy.
            File.Copy(_wallpapersNames[_currentIndex], Path.Combine(destFolder, Path.GetFileName(_wallpapersNames[_currentIndex])), true);

            _confirmationWindow.Show();
        }

        private void ShowCurrent()
        {
            _image.preserveAspect = true;
            _image.sprite = _wallpapers[_currentIndex];
        }
    }
}
