/*
 * Holds one side of the cube: its letter, name and lock and empty flags, and the foreground
 * texture shown through the "_Foreground" property of its renderer's material. SetForeground
 * builds a name from a format and passes it to UpdateForeground, which releases the previously
 * loaded texture before loading the next one, and OnDisable releases the one still held.
 * ClearForeground shows ClearTexture instead and marks the face empty.
 */
using Assets.FenvilorLib.Unity3D.Application;
using UnityEngine;

namespace phonics.Scripts.Pages
{
    public class CubeFace : MonoBehaviour
    {
        public MeshRenderer View;
        public string Name;
        public string Sufix;
        public string Letter;
        public bool IsEmpty;
        public bool IsUnlocked;
        public Texture ClearTexture;
        private Texture _loadedTexture;

        private void OnDisable()
        {
            EntryPointBase.ResourcesLoader.Unload(_loadedTexture);
        }

        public void SetForeground(string letter, string nameFormat, string folderForegrounds)
        {
            this.Letter = letter;
            this.IsEmpty = false;
            // The format receives the letter as {0} and Sufix as {1}.
            UpdateForeground(folderForegrounds, string.Format(nameFormat, letter, Sufix));
        }

        public void UpdateForeground(string folder, string faceName)
        {
            Name = faceName;
            // Folder and name are joined without a separator, so folder must already end with one.
            string textureName = folder + faceName;
            EntryPointBase.ResourcesLoader.Unload(_loadedTexture);
            _loadedTexture = EntryPointBase.ResourcesLoader.Load<Texture>(textureName);
            View.material.SetTexture("_Foreground", _loadedTexture);
        }

        public void ClearForeground(string nameFormat, string folderForegrounds)
        {
            this.Letter = null;
            // The format receives "cube" and "bg" in place of letter and suffix.
            Name = string.Format(nameFormat, "cube", "bg");
            IsEmpty = true;
            // The loaded texture is not released here; it stays held until the next
            // UpdateForeground or OnDisable.
            View.material.SetTexture("_Foreground", ClearTexture);
        }
    }
}
