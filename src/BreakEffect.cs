/*
 * Shows one sprite chosen at random from listSprite at start. The int Random.Range excludes Count,
 * so every entry can be picked.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class BreakEffect : MonoBehaviour {
    public List<Sprite> listSprite;

    SpriteRenderer mRenderer;
    private void Awake()
    {
        mRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        mRenderer.sprite = listSprite[Random.Range(0 , listSprite.Count)];
    }
}
