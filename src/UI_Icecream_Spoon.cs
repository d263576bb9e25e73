using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The spoon that follows the pointer while the player carries something from a source to the
/// station. Cmd_Spoon_Active_Show shows it with the art matching the source ID and subtype; releasing
/// the mouse button hides it again.
/// </summary>
public class UI_Icecream_Spoon : MonoBehaviour
{
    public static UI_Icecream_Spoon Instance;

    [Tooltip("勺子元件")]
    public GameObject SpoonUnit;
    [Tooltip("勺子内的素材图片")]
    public Image Spoon_Inside_Art;
    [Tooltip("素材ID与类型对应的图片")]
    public List<SpoonArtInfo> SpoonArtList;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        SpoonUnit.SetActive(false);
        Spoon_Inside_Art.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (SpoonUnit.activeSelf)
        {
            transform.position = Input.mousePosition;
            if (!Input.GetMouseButton(0))
            {
                SpoonUnit.SetActive(false);
                Spoon_Inside_Art.enabled = false;
            }
        }
    }

    /// <summary>
    /// An entry with the same ID and subtype wins; otherwise the first entry with the same ID is
    /// used. With no entry the spoon shows empty.
    /// </summary>
    public void Cmd_Spoon_Active_Show(string SourceID, int SourceType)
    {
        SpoonArtInfo Found = null;
        foreach (var a in SpoonArtList)
        {
            if (a.SourceID == SourceID)
            {
                if (a.SourceType == SourceType)
                {
                    Found = a;
                    break;
                }
                if (Found == null)
                {
                    Found = a;
                }
            }
        }
        transform.position = Input.mousePosition;
        SpoonUnit.SetActive(true);
        if (Found != null)
        {
            Spoon_Inside_Art.sprite = Found.Art;
            Spoon_Inside_Art.enabled = true;
        }
        else
        {
            Spoon_Inside_Art.enabled = false;
        }
    }

    [System.Serializable]
    public class SpoonArtInfo
    {
        [Tooltip("素材ID")]
        public string SourceID;
        [Tooltip("素材类型（冰淇淋的口味+1）")]
        public int SourceType;
        [Tooltip("勺子内显示的图片")]
        public Sprite Art;
    }
}
