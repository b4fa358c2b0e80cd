using System;

namespace Belmera.Common.Profiles
{
    /// <summary>
    /// A named count a profile keeps between levels and sessions.
    /// </summary>
    [Serializable]
    public class PeristentResource
    {
        private string _name;
        private float _count;

        public PeristentResource(string name, float count)
        {
            _name = name;
            _count = count;
        }

        public string Name
        {
            get { return _name; }
        }

        public float Count
        {
            get { return _count; }
            set { _count = value; }
        }
    }
}
