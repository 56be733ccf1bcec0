// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the active platform and its local user.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }

    // The platform Unity starts with when no plug-in has activated one: this machine has no
    // game service behind it, so its sign-in always fails.
    public class Local : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();

        public ILocalUser localUser { get { return user; } }

        class LocalUser : ILocalUser
        {
            public string id { get { return "0"; } }
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: no social platform is active; authentication failed");
                if (callback != null) callback(false);
            }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static SocialPlatforms.ISocialPlatform active;

        static Social()
        {
            Engine.Resetting += () => { active = null; };
        }

        public static SocialPlatforms.ISocialPlatform Active
        {
            get
            {
                if (active == null) active = new SocialPlatforms.Local();
                return active;
            }
            set { active = value; }
        }

        public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
    }
}
