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
    /// Material (Unity API): holds float, colour and texture properties by name; nothing is drawn.
    /// </summary>
    public class Material : Object
    {
        #region Fields

        private Shader _shader;
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        #endregion

        #region Construction

        /// <summary>Creates a material using a shader.</summary>
        public Material(Shader shader)
        {
            _shader = shader;
            if (shader != null)
                name = shader.name;
        }

        /// <summary>Copies another material.</summary>
        public Material(Material source)
        {
            _shader = source._shader;
            name = source.name;
            _floats = new Dictionary<string, float>(source._floats);
            _colors = new Dictionary<string, Color>(source._colors);
            _textures = new Dictionary<string, Texture>(source._textures);
        }

        #endregion

        #region Properties

        /// <summary>The shader.</summary>
        public Shader shader { get { return _shader; } set { _shader = value; } }

        /// <summary>Texture "_MainTex" (null until set).</summary>
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        /// <summary>Colour "_Color" (white until set).</summary>
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        #endregion

        #region Methods

        /// <summary>Sets a float property.</summary>
        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        /// <summary>Reads a float property (0 when unset).</summary>
        public float GetFloat(string name)
        {
            float value;
            return _floats.TryGetValue(name, out value) ? value : 0f;
        }

        /// <summary>Sets a colour property.</summary>
        public void SetColor(string name, Color value)
        {
            _colors[name] = value;
        }

        /// <summary>Reads a colour property (white when unset).</summary>
        public Color GetColor(string name)
        {
            Color value;
            return _colors.TryGetValue(name, out value) ? value : Color.white;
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

        /// <summary>True when the property was set.</summary>
        public bool HasProperty(string name)
        {
            return _floats.ContainsKey(name) || _colors.ContainsKey(name) || _textures.ContainsKey(name);
        }

        /// <inheritdoc/>
        internal override Object CloneAsset()
        {
            return new Material(this);
        }

        #endregion
    }
}
