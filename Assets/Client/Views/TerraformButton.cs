using garvoVo.Logic.RENRATRO.Model.Map;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One terrain of the terraform screen (TerraformViewManager): shows the terrain and whether it is the home terrain;
/// when selectable, clicking it selects the terrain. TerraformViewManager plays its Animator's "Animating" on the selected one.
/// It needs a Button and an Animator on its object and adds them when missing.
/// </summary>
public class TerraformButton : MonoBehaviour
{
    public Image Image;
    /// <summary>Shown on the home terrain.</summary>
    public GameObject Home;
    /// <summary>The terrain's name.</summary>
    public Text Label;

    private FieldColor color;

    /// <summary>The terrain the button shows.</summary>
    public FieldColor Color => color;

    void Awake()
    {
        if (GetComponent<Animator>() == null)
        {
            gameObject.AddComponent<Animator>();
        }
        if (GetComponent<Button>() == null)
        {
            gameObject.AddComponent<Button>();
        }
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    public void Init(FieldColor color, bool selectable, bool isHome)
    {
        this.color = color;
        GetComponent<Button>().interactable = selectable;
        Image.sprite = PrefabHolder.Instance.GetFieldColorButtonImage(color);
        Home.SetActive(isHome);
        Label.text = ScriptLocalization.Get("FieldColor_" + color);
    }

    public void Clicked()
    {
        if (GetComponent<Button>().interactable)
        {
            TerraformViewManager.Instance.TerraformSelected(color);
        }
    }
}
