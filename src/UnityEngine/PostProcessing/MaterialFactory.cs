/*
 * Caches one Material per shader name: the first Get builds the material from Shader.Find, and
 * later Gets return the cached one. Dispose destroys every cached material.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // Lookup uses the exact name string, so two names that differ in any character produce
            // separate materials.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                // A missing shader throws before anything is cached, so a later call tries the
                // lookup again.
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // Keeps the text after the last slash, so "Hidden/Post FX/Bloom" gives Bloom; with
                // no slash, LastIndexOf returns -1 and the whole name is kept.
                var substr = shaderName.Substring(shaderName.LastIndexOf("/") + 1);
                // DontSave keeps the material out of scene saving and unloading, so only Dispose
                // destroys it.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", substr),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            var enumerator = m_Materials.GetEnumerator();

            while (enumerator.MoveNext())
            {
                var mat = enumerator.Current.Value;
                GraphicsUtils.Destroy(mat);
            }

            // Clearing the cache lets the factory be reused, and later Get calls build fresh
            // materials.
            m_Materials.Clear();
        }
    }
}
