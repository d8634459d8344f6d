/*
 * Asset type for one level, holding the star move limit and the texture the board is built from.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "level 0", menuName = "New Level")]
public class Level : ScriptableObject
{
    public int minMoves;
    public Texture2D levelTexture;
}
