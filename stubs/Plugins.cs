// Stand-ins for the plug-ins and device services the scripts call: the tween plug-in (uTools), the
// share sheet (SocialConnector), analytics (GoogleAnalytics), ads (AdManager) and local notifications
// (Notification). The tween moves its value; the others print what they were asked to do.
using System;
using System.Collections;
using UnityEngine;

namespace uTools
{
    public enum PlayDirection
    {
        Forward,
        Reverse
    }

    public class uTweenAlpha : MonoBehaviour
    {
        public float from = 0;
        public float to = 1;
        public float duration = 0.3f;
        public float value;
        private int runs;

        public void Play(PlayDirection direction)
        {
            this.StartCoroutine(this.Run(direction == PlayDirection.Forward ? this.to : this.from, ++this.runs));
        }

        private IEnumerator Run(float target, int run)
        {
            var step = Math.Abs(this.to - this.from) * Time.deltaTime / this.duration;
            while (run == this.runs && this.value != target)
            {
                this.value = Math.Abs(target - this.value) <= step ? target : this.value + Math.Sign(target - this.value) * step;
                yield return null;
            }
        }
    }
}

public static class SocialConnector
{
    /// <summary>
    /// Only prints the text, with line breaks flattened, and the image path; the url argument is
    /// ignored, whereas SocialConnector hands text, url and image to the device's share sheet.
    /// </summary>
    public static void Share(string text, string url, string imagePath)
    {
        Console.WriteLine("[share] " + text.Replace("\n", " ") + " | " + imagePath);
    }
}

public static class GoogleAnalytics
{
    public static void Send(string page)
    {
        Console.WriteLine("[analytics] " + page);
    }
}

public class AdManager : MonoBehaviour
{
    public void ShowInst(int type, int position)
    {
        Console.WriteLine("[ad] interstitial shown");
    }
}

public static class Notification
{
    private static int registered;

    public static void RegisterLocalNotification(int id, double seconds, string message)
    {
        registered++;
        Console.WriteLine("[notification] #" + id + " in " + (long)seconds + "s: " + message);
    }

    public static void ResetAllLocalNotifications()
    {
        if (registered > 0)
        {
            Console.WriteLine("[notification] " + registered + " cleared");
        }
        registered = 0;
    }
}
