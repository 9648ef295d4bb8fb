/*
 * Finds a named sprite within a sprite sheet loaded from Resources. It returns either the sprite
 * itself or a copy of its pixels as a new texture, and null when the name is not found or the copy
 * fails.
 */
using System;
using System.Linq;
using UnityEngine;

/**
 * Sprite helping class
 */ 
public class SpriteHelper {

    /**
     * Loads the texture from sprite sheet of given name
     */ 
    public static Sprite LoadSpriteByName(string sheet, string name)
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>(sheet);
        string[] spritesNames = new string[sprites.Length];
        for (int i = 0; i < spritesNames.Length; i++)
        {
            spritesNames[i] = sprites[i].name.ToLower();
        }

        try
        {
            // Names are compared in lower case, so the match ignores case. Array.IndexOf gives -1
            // when nothing matches, the array access then throws, and the catch turns that into
            // null.
            return sprites[Array.IndexOf(spritesNames, name.ToLower())];
        }
        catch (Exception)
        {
            return null;
        }
    }

    public static Texture2D LoadTexture2DByName(string sheet, string name)
    {
        Sprite[] sprites = Resources.LoadAll<Sprite>(sheet);
        string[] spritesNames = new string[sprites.Length];
        for (int i = 0; i < spritesNames.Length; i++)
        {
            // Names are kept as they are here, so this lookup is case-sensitive, unlike
            // LoadSpriteByName.
            spritesNames[i] = sprites[i].name;
        }

        try
        {
            Sprite sprite = sprites[Array.IndexOf(spritesNames, name)];
            // The new texture takes the sprite's own size, and its pixels are read from the
            // sprite's area of the sheet. Reading pixels needs a readable sheet texture; otherwise
            // the exception ends in null.
            Texture2D texture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);

            Color[] pixels = sprite.texture.GetPixels((int)sprite.textureRect.x,
                                             (int)sprite.textureRect.y,
                                             (int)sprite.textureRect.width,
                                             (int)sprite.textureRect.height);

            texture.SetPixels(pixels);
            // Apply uploads the copied pixels so the texture can be drawn.
            texture.Apply();
            return texture;
        }
        catch (Exception)
        {
            return null;
        }
    }
}
