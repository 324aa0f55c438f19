// Part of the ads stand-in (GoogleMobileAds), written from the game's callers: ads load and close without showing anything.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    // LoadAd raises AdLoaded at once. Show raises AdOpened at once, then AdClosing and AdClosed at the next engine
    // frame (callers subscribe AdClosed after Show). Destroy drops every handler.
    public class InterstitialAd
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosing;
        public event EventHandler<EventArgs> AdClosed;
        public event EventHandler<EventArgs> AdLeftApplication;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) => AdLoaded?.Invoke(this, EventArgs.Empty);

        public void Show()
        {
            AdOpened?.Invoke(this, EventArgs.Empty);
            var holder = new GameObject("GoogleMobileAds closer");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            holder.AddComponent<AdCloser>().ad = this;
        }

        internal void Close()
        {
            AdClosing?.Invoke(this, EventArgs.Empty);
            AdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            AdLoaded = null; AdFailedToLoad = null; AdOpened = null;
            AdClosing = null; AdClosed = null; AdLeftApplication = null;
        }
    }

    // Hidden helper: closes the shown ad at its first Update, then removes itself.
    internal sealed class AdCloser : MonoBehaviour
    {
        internal InterstitialAd ad;
        bool done;

        void Update()
        {
            if (done) return;
            done = true;
            Destroy(gameObject);
            ad?.Close();
        }
    }
}
