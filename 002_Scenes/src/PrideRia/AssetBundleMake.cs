/*
 * Inspector-serializable list of asset bundle entries, each holding a name, the assets to include
 * and an uncompressed flag; it stores data only.
 */
using UnityEngine;
using System;

namespace PrideRia
{
    public class AssetBundleMake : MonoBehaviour
    {
        [Serializable]
        public class AssetBundleInfo
        {
            public string Name;
            public UnityEngine.Object[] Assets;
            public bool IsUncompress;
        }

        public AssetBundleInfo[] InfoAry = null;
    }
}
