/*
 * Swaps renderer shaders for an outline shader during gameplay while LineOfSight is true, and puts
 * the old shaders back otherwise. Nothing here sets LineOfSight. Update runs the check each frame
 * only when RolloverOutline and the local HighlightInteractions setting are both on. Activation
 * saves each renderer's shader name in Shaders by index, then assigns outlineShader. Deactivation
 * looks those names up with Shader.Find and reassigns them by the same index. Both methods
 * therefore pick renderers the same way: SpecificObject if set, else every renderer below when
 * CheckDeep, else only this object's own.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class InteractiveObject : MonoBehaviour
{
    public bool RolloverOutline = true;

    private Shader defaultShader;
    private Material defaultMaterial;
    public Shader outlineShader;

    public Collider MouseTrigger;

    public bool LineOfSight;

    public bool CheckDeep = true;

    public Color32 Outline;

    public Color32 Default;

    public List<string> Shaders;

    /// <summary>
    /// Makes activation run once per highlight; a second pass would record the outline shader's
    /// name as the original.
    /// </summary>
    private bool highlighted;

    public GameObject SpecificObject;


    void OnAwake()
    {
    }

    void OnStart()
    {
        defaultMaterial = renderer.material;
        defaultShader = renderer.material.shader;
    }

    void Update()
    {

        if (RolloverOutline)
        {
            if (GameSettings.Instance.Configuration.LocalData.HighlightInteractions)
            {
                PerformHighlightCheck();
            }
        }
    }

    void PerformHighlightCheck()
    {
        if (GameManager.Instance.ShellPlayback.CurrentGameScreen == ShellPlayback.GameScreen.GamePlay)
        {
            if (LineOfSight)
            {
                HighLightActivate();
            }
            else
            {
                HighlightDeactivate();
            }
        }
        else
        {
            // Outside gameplay, a restore runs only if a highlight is showing, so other screens
            // skip the Shader.Find lookups each frame.
            if (highlighted)
            {
                HighlightDeactivate();
            }
            else
            {
                return;
            }
        }
    }
    void HighLightActivate()
    {
        if (!highlighted)
        {

            // This child-count array is replaced on every branch below.
            Renderer[] renderers = new Renderer[this.transform.childCount];
            if (SpecificObject == null)
            {
                if (CheckDeep)
                {
                    renderers = null;
                    // GetComponentsInChildren includes this object's own renderer as well as its
                    // descendants'.
                    renderers = gameObject.GetComponentsInChildren<Renderer>();
                }
                else
                {
                    renderers = new Renderer[1];
                    Renderer thisRender = gameObject.GetComponent<Renderer>();
                    renderers[0] = thisRender;
                }
            }
            else
            {
                renderers = new Renderer[1];
                renderers[0] = SpecificObject.renderer;
            }

            // A new list each activation keeps index i matched to renderer i; three renderers give
            // names at 0, 1 and 2.
            Shaders = new List<string>();
            for (int i = 0; i < renderers.Length; i++)
            {
                Shaders.Add(renderers[i].material.shader.name);
                // Reading .material gives this renderer its own material instance, so the swap
                // leaves other objects sharing the material unchanged.
                renderers[i].material.shader = outlineShader;

            }
            highlighted = true;

        }

    }

    void HighlightDeactivate()
    {
        Renderer[] renderers = new Renderer[this.transform.childCount];
        if (SpecificObject == null)
        {
            if (CheckDeep)
            {
                renderers = null;
                renderers = gameObject.GetComponentsInChildren<Renderer>();
            }
            else
            {
                renderers = new Renderer[1];
                Renderer thisRender = gameObject.GetComponent<Renderer>();
                renderers[0] = thisRender;
            }
        }
        else
        {
            renderers = new Renderer[1];
            renderers[0] = SpecificObject.renderer;
        }
        // An empty or null list means no highlight has been recorded, so the renderers are left as
        // they are.
        if(Shaders == null || Shaders.Count < 1)
        {
            return;
        }
        for (int i = 0; i < renderers.Length; i++)
        {

            // Names are resolved again by Shader.Find; where a name finds no shader, that renderer
            // keeps the outline shader.
            if (Shaders[i] != null && Shader.Find(Shaders[i]) != null)
            {
                renderers[i].material.shader = Shader.Find(Shaders[i]);
            }

        }

        // The flag clears even if some names failed to resolve, so the next activation records the
        // names again.
        highlighted = false;

    }


    void LateUpdate()
    {

    }

    void OnGUI()
    {

    }

    void OnTriggerEnter(Collider other)
    {

    }

    void OnTriggerStay(Collider other)
    {

    }

    void OnTriggerExit(Collider other)
    {

    }

    void OnMouseEnter()
    {

    }

    void OnMouseExit()
    {

    }

    void OnMouseOver()
    {

    }

}
