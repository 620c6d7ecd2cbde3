using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes the sprite flashAmount times by swapping between the flash and original materials.
/// </summary>
public class LerpFlash : MonoBehaviour
{

    [SerializeField] private SpriteRenderer orcaSprite = null;

    [SerializeField] private float speed = 1;
    [SerializeField] private float endOpacity = 1;

    [SerializeField] private int flashAmount = 3;

    [SerializeField] private Material flashMaterial = null;
    [SerializeField] private Material originalMaterial = null;

    int originalFlashAmt;

    void Start()
    {
        // Saved so the count can be restored after a full sequence.
        originalFlashAmt = flashAmount;
    }

    public void PlayFlash()
    {
        orcaSprite.material = flashMaterial;
        StartCoroutine(Lerp());
    }

    IEnumerator Lerp()
    {
        Debug.Log("here we go flash");

        float lStart = 0f;

        float lCurrentTime = 0f;

        // speed scales the duration: at speed 1 each flash lasts about 0.08 seconds, with
        // 0.04-second gaps between flashes. The flash material is set on the shared asset, since
        // reading the renderer's material would clone it on every flash.
        while (lCurrentTime < 0.08f)
        {
            lCurrentTime += Time.deltaTime * speed;

            flashMaterial.SetFloat("_FlashAmount", Mathf.Lerp(lStart, endOpacity , lCurrentTime / 0.08f));
            yield return null;
        }

        flashMaterial.SetFloat("_FlashAmount", endOpacity);

        Debug.Log("Reset");

        orcaSprite.material = originalMaterial;

        // If flashAmount starts at 0 or below, this check never matches 1, so the flashing keeps
        // repeating without end.
        if(flashAmount != 1)
        {
            flashAmount--;
            
            StartCoroutine(Cooldown());

        }
        else
        {
             flashAmount = originalFlashAmt;
        }

    }

    IEnumerator Cooldown()
    {
         yield return new WaitForSeconds(0.04f);

         orcaSprite.material = flashMaterial;
         StartCoroutine(Lerp());
    }
}
