// Stand-in for the Unity engine (UnityEngine.Material, UnityEngine.Shader): named shader properties held in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Shader reference (Unity API): only its name.
    /// </summary>
    public sealed class Shader : Object
    {
        #region Members

        private Shader()
        {
        }

        /// <summary>A shader with that name (always found).</summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }

        #endregion
    }

    /// <summary>
    /// Material (Unity API): holds float and texture properties by name; nothing is drawn.
    /// </summary>
    public class Material : Object
    {
        #region Fields

        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        #endregion

        #region Construction

        /// <summary>Creates a material using a shader.</summary>
        public Material(Shader shader)
        {
            if (shader != null)
                name = shader.name;
        }

        /// <summary>Copies another material.</summary>
        public Material(Material source)
        {
            name = source.name;
            _floats = new Dictionary<string, float>(source._floats);
            _textures = new Dictionary<string, Texture>(source._textures);
        }

        #endregion

        #region Properties

        /// <summary>Texture "_MainTex" (null until set).</summary>
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        #endregion

        #region Methods

        /// <summary>Sets a float property.</summary>
        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        /// <summary>Sets a texture property.</summary>
        public void SetTexture(string name, Texture value)
        {
            _textures[name] = value;
        }

        /// <summary>Reads a texture property (null when unset).</summary>
        public Texture GetTexture(string name)
        {
            Texture value;
            return _textures.TryGetValue(name, out value) ? value : null;
        }

        /// <inheritdoc/>
        internal override Object CloneAsset()
        {
            return new Material(this);
        }

        #endregion
    }
}
