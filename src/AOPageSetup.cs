/*
 * Collects, when the component starts, the icon object's Image and material, and for each tool
 * object its Image, that Image's material and its ActionObject. A tool object missing any of these
 * is skipped with a warning, so the three tool lists stay index-aligned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AOPageSetup : MonoBehaviour {
    
    //Icon
    public GameObject iconOb;

    //Tool objects
    public List<GameObject> toolObList;
    
    //Icon
    private Image icon;
    private Material iconMaterial;

    //Tool Images
    private List<Image> _imageList;
    private List<Material> _materialList;
    /// <summary>
    /// Public, but Start replaces it with a new list, so any entries set in the Inspector are
    /// discarded.
    /// </summary>
    public List<ActionObject> _actionObjectList;
    public Object commonToolData;
    

    // Use this for initialization
    void Start () {
        _imageList = new List<Image>();
        _materialList = new List<Material>();
        _actionObjectList = new List<ActionObject>();
        
        icon = iconOb.GetComponent<Image>();
        iconMaterial = icon.material;

        Image image;
        Material mat;
        ActionObject aO;
        for(int i = 0; i < toolObList.Count; i++)
        {
            image = toolObList[i].GetComponent<Image>();
            aO = toolObList[i].GetComponent<ActionObject>();
            // The check runs before any Add, so entry i of the image, material and action lists
            // always refers to the same tool object.
            if (image == null || image.material==null || aO == null)
            {
                Debug.LogWarning(string.Format("[AOPageSetup] {0} is wrong configured!!", gameObject.name));
                continue;
            }
            _imageList.Add(image);
            mat = image.material;
            _materialList.Add(mat);
            _actionObjectList.Add(aO);
       }
    }
}
