/*
 * Scrolls a vertical track of three stacked sprite tiles and answers whether a point lies on a
 * dark pixel. A tile is chosen at random but kept only when its bottomFlags equal the previous
 * tile's topFlags. progress advances by speed each frame; past one, the bottom tile is destroyed,
 * the others shift down and a new tile is added on top. GetHit maps points to tiles using the same
 * progress offset.
 */
using UnityEngine;

public class World : MonoBehaviour
{
    [System.Serializable]
    public class SpriteInfo
    {
        public Sprite sprite;
        public int topFlags;
        public int bottomFlags;
    }
    public SpriteInfo[] spriteInfos;

    public Color trailColor;
    private int nextMask;
    private SpriteRenderer[] sprites = new SpriteRenderer[3];
    private float progress;
    private float speed;

    // Use this for initialization
    private void Start()
    {
        nextMask = 2;
        spawn();
    }
    private void spawn()
    {
        for (var j = 0; j < 3; j++)
            while (sprites[j] == null)
            {
                var info = spriteInfos[Random.Range(0, spriteInfos.Length)];
                // Redraws until an entry's bottomFlags equals nextMask, so each reachable mask
                // needs at least one matching entry.
                if (info.bottomFlags != nextMask)
                    continue;
                nextMask = info.topFlags;
                sprites[j] = new GameObject().AddComponent<SpriteRenderer>();
                sprites[j].sprite = info.sprite;
                sprites[j].color = trailColor;
            }
    }

    private void Update()
    {
        progress += Time.deltaTime*speed;
        if (progress > 1)
        {
            progress -= 1;
            Destroy(sprites[0].gameObject);
            sprites[0] = sprites[1];
            sprites[1] = sprites[2];
            sprites[2] = null;
            spawn();
        }
        for (var j = 0; j < 3; j++)
            sprites[j].transform.localPosition = Vector3.up*(.5f - progress + j);
    }

    public bool GetHit(Vector3 pos)
    {
        // Tile j is centred at j + .5 - progress, so adding progress and flooring picks it:
        // progress .3, y .5 gives cpos .8, tile 0, v .8.
        float cpos = pos.y + progress;
        int imgIdx = Mathf.FloorToInt(cpos);
        Rect txRect = sprites[imgIdx].sprite.textureRect;
        var vpos = cpos - imgIdx;
        // x from -1 to 1 maps to u from 0 to 1; a red value below .5 counts as a hit.
        float upos = .5f + pos.x*.5f;
        return sprites
            [imgIdx]
            .sprite
            .texture
            .GetPixel((int) (txRect.xMin + upos*txRect.width),
                (int) (txRect.yMin + vpos*txRect.height))
            .r < .5f;
    }
    public void SetSpeed(float newSpeed)
    {
        speed = newSpeed;
    }
}
