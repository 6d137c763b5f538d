// Stand-in for the Facebook SDK's iOS implementation, a sign-in service: it logs in at once and
// prints the post it would make instead of sending it.
using System;
using UnityEngine;

namespace Facebook
{
    public class IOSFacebook : MonoBehaviour, IFacebook
    {
        public bool IsLoggedIn { get; private set; }

        public void Login(string scope, FacebookDelegate callback)
        {
            IsLoggedIn = true;
            Console.WriteLine("facebook: logged in with scope " + scope);
            callback(new FBResult(null));
        }

        public void Feed(string link, string linkName, string linkCaption, string linkDescription, string picture)
        {
            Console.WriteLine("facebook: post link=" + link + " caption=" + linkCaption + " name=" + linkName + " picture=" + picture);
        }
    }
}
