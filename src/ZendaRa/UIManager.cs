using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// A registered view: its name and the path of its prefab under Resources.
    /// </summary>
    [Serializable]
    public class UIType
    {
        public string Name;
        public string Path;
    }

    [Serializable]
    public class UIRegistry
    {
        public List<UIType> uiTypes;
    }

    /// <summary>
    /// Keeps one instance of each view, made from its prefab under the canvas on first use.
    /// </summary>
    public class UIManager
    {
        private Dictionary<string, UIType> uiTypes;
        private Dictionary<string, GameObject> views = new Dictionary<string, GameObject>();
        private Transform canvas;

        /// <summary>
        /// The entry registered under this name in Resources/Data/UIRegistry.
        /// </summary>
        public UIType GetUIType(string name)
        {
            if (uiTypes == null)
                uiTypes = JsonUtility.FromJson<UIRegistry>(Resources.Load<TextAsset>("Data/UIRegistry").text).uiTypes.ToDictionary(uiType => uiType.Name);
            return uiTypes[name];
        }

        /// <summary>
        /// A view destroyed since (UpgradePlayerView destroys itself on exit) is made again; InitOnce runs
        /// once for each instance.
        /// </summary>
        public BaseView GetSingleUI(UIType uiType)
        {
            GameObject view;
            if (views.TryGetValue(uiType.Name, out view) && view != null)
                return view.GetComponent<BaseView>();
            if (canvas == null)
                canvas = new GameObject("Canvas").transform;
            view = GameObject.Instantiate(Resources.Load<GameObject>(uiType.Path), canvas, false);
            view.name = uiType.Name;
            views[uiType.Name] = view;
            var baseView = view.GetComponent<BaseView>();
            baseView.InitOnce();
            return baseView;
        }
    }
}
