/*
 * Holds one asset load's result and the callbacks waiting for it. OnDone queues a handler until
 * Complete stores the asset, marks the request done, runs the queued handlers in order and clears
 * them. A handler added after completion runs at once.
 */
using System.Collections.Generic;

namespace Unity5AssetHandling
{
    public class AssetRequest
    {
        private readonly List<System.Action> doneHandlers = new List<System.Action>();

        public AssetRequest(string assetName)
        {
            AssetName = assetName;
        }

        public string AssetName { get; private set; }

        public UnityEngine.Object Asset { get; private set; }

        public bool IsDone { get; private set; }

        public void OnDone(System.Action handler)
        {
            if (IsDone)
            {
                handler();
                return;
            }
            doneHandlers.Add(handler);
        }

        public void Complete(UnityEngine.Object asset)
        {
            // Asset stays null when the load found nothing, and IsDone is still set.
            Asset = asset;
            IsDone = true;
            foreach (System.Action handler in doneHandlers)
            {
                handler();
            }
            doneHandlers.Clear();
        }
    }
}
