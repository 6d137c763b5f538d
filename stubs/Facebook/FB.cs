// Stand-in for the Facebook SDK for Unity: the members that ManagerGoogle and IOSFacebookLoader call.
// FB.Init loads the platform loader through FBComponentFactory and takes its IFacebook.
using UnityEngine;

namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate(FBResult result);

    public class FBResult
    {
        public FBResult(string error)
        {
            Error = error;
        }

        public string Error { get; private set; }
    }

    public interface IFacebook
    {
        bool IsLoggedIn { get; }
        void Login(string scope, FacebookDelegate callback);
        void Feed(string link, string linkName, string linkCaption, string linkDescription, string picture);
    }

    public static class FB
    {
        static IFacebook facebook;

        /// <summary>False again once the loaded implementation's object is gone.</summary>
        public static bool IsInitialized { get { return (facebook as Object) != null; } }
        public static bool IsLoggedIn { get { return IsInitialized && facebook.IsLoggedIn; } }

        /// <summary>The callback runs once the loader has handed over its implementation.</summary>
        public static void Init(InitDelegate onInitComplete)
        {
            FBComponentFactory.GetComponent<IOSFacebookLoader>();
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void Login(string scope, FacebookDelegate callback)
        {
            facebook.Login(scope, callback);
        }

        public static void Feed(string link = "", string linkName = "", string linkCaption = "",
            string linkDescription = "", string picture = "")
        {
            facebook.Feed(link, linkName, linkCaption, linkDescription, picture);
        }

        /// <summary>Base of the platform loaders: on Awake it hands its fb over to FB.</summary>
        public abstract class CompiledFacebookLoader : MonoBehaviour
        {
            protected abstract IFacebook fb { get; }

            void Awake()
            {
                facebook = fb;
            }
        }
    }

    /// <summary>Components of the SDK live on one lasting object.</summary>
    public static class FBComponentFactory
    {
        static GameObject holder;

        public static T GetComponent<T>() where T : Component, new()
        {
            if (holder == null)
            {
                holder = new GameObject("UnityFacebookSDKPlugin");
            }
            return holder.GetComponent<T>() ?? holder.AddComponent<T>();
        }
    }
}
