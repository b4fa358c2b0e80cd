// Stand-in for Unity's coroutine plumbing (yield instructions, Coroutine, AsyncOperation, WWW): only what this project calls.
using System;
using System.Collections;
using System.IO;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    /// <summary>Scaled time. The runner times each yield, so one instance can be yielded again and again.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running routine of a MonoBehaviour; resumed by Host.Frame.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator _routine;
        internal bool done;
        private object _wait;
        private double _until;
        private int _frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            _routine = routine;
        }

        internal bool Ready()
        {
            if (_frame == Runtime.frame) return false;
            switch (_wait)
            {
                case WaitForSeconds _: return Time.now >= _until - 1e-5;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        internal void Step()
        {
            try
            {
                if (!_routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch
            {
                done = true;
                // The exception reaches whoever stepped the routine, whereas Unity logs a
                // coroutine's exception and only ends that coroutine.
                throw;
            }
            _wait = _routine.Current;
            _frame = Runtime.frame;
            if (_wait is WaitForSeconds w) _until = Time.now + w.seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    /// <summary>Reads file:// URLs at once; a PNG's IHDR header gives the texture size (anything else: 8x8).</summary>
    [Obsolete]
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly int _width = 8, _height = 8;
        private readonly string _name;
        private Texture2D _texture;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            _name = Path.GetFileNameWithoutExtension(path);
            // A missing file here reads as empty and gives an 8x8 texture, where Unity's WWW would
            // report an error.
            byte[] bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                _width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                _height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
            }
        }

        public override bool keepWaiting => false;
        public Texture2D texture => _texture ?? (_texture = new Texture2D(_width, _height) { name = _name });

        /// <summary>Nothing is held: the file was read at once.</summary>
        public void Dispose() { }

        /// <summary>
        /// Only size and name are set here, whereas Unity also loads the image's pixels into the
        /// texture.
        /// </summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.width = _width;
            texture.height = _height;
            texture.name = _name;
        }
    }
}
