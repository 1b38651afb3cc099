using Assets.FenvilorLib.Unity3D.NGUI.Pages;

namespace Host
{
    /// <summary>
    /// What the scene holds for some pages beyond the objects made for their fields: inspector
    /// values, extra components, prefabs, and buttons wired in the inspector. The scene builder
    /// finds every subclass in the host.
    /// </summary>
    public abstract class PageScene
    {
        /// <summary>Inspector values, extra components and prefabs, before the scene is built.</summary>
        public virtual void Configure(SceneBuilder scene)
        {
        }

        /// <summary>Called for each page once its fields are set.</summary>
        public virtual void Wire(SceneBuilder scene, PageBase page)
        {
        }
    }
}
