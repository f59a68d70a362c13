namespace Zensator
{
    /// <summary>
    /// Entity of which the scene holds one. The first to wake becomes Instance; when none exists
    /// (or it has been destroyed) Instance finds one in the scene or creates one on a new
    /// GameObject.
    /// </summary>
    public class JEntitySingleton<T> : JEntity where T : JEntitySingleton<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        // Awake of the new entity assigns _instance.
                        _instance = NewEntity<T>();
                    }
                }
                return _instance;
            }
        }

        public override void Awake()
        {
            if (_instance == null)
            {
                _instance = (T)this;
            }
            base.Awake();
        }

        public override void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
            base.OnDestroy();
        }
    }
}
