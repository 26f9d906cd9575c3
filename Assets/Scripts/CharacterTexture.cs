/*
 * At Start, gives this renderer's material one texture picked at random from the list, if the list
 * has any, and then empties the list.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class CharacterTexture : MonoBehaviour {

    public List<Texture> textures;
	// Use this for initialization
	void Start ()
    {
        var rend = GetComponent<Renderer>();
        if(textures.Count > 0)
            rend.material.mainTexture = textures[Random.Range(0, textures.Count)];
        textures.Clear();
    }
	
}
