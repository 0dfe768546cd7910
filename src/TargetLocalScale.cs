/*
 * Shows a country sprite and city name under its parent, sized like the other target labels and
 * visible only while the parent's x scale exceeds 1.2. Awake finds the Label and Contry children
 * and hides the widget; set fills them in and lays them out.
 */
using UnityEngine;

public class TargetLocalScale : MonoBehaviour
{
    public UILabel city;
    public UISprite contry;
    public UIWidget widget;
    public Transform Parent;
    public float Key = 0.002f;           //比例

    void Awake()
    {
        widget = GetComponent<UIWidget>();
        city = transform.Find("Label").GetComponent<UILabel>();
        contry = transform.Find("Contry").GetComponent<UISprite>();
        city.overflowMethod = UILabel.Overflow.ResizeFreely;
        widget.alpha = 0f;
    }

    void Start()
    {
        Parent = this.transform.parent;
        this.transform.localPosition = new Vector3(0, -0.5f, -0.001f);
    }

    public void set(uint countryid, uint cityid)
    {
        if (contry != null && city != null) 
        {
            const int width = 7;
			if (countryid > 0)
				contry.spriteName = Config.ConfigObj.CountryConfig.Get((int)countryid).Icon;
            city.gameObject.SetActive(true);
			// A city id of 0 shows the country's name instead; a country id of 0 leaves the
			// previous sprite in place.
			if(cityid > 0)
                city.text = LanguageManager.GetLanguage(Config.ConfigObj.CityConfig.Get((int)cityid).Name);
			else
				city.text = LanguageManager.GetLanguage(Config.ConfigObj.CountryConfig.Get((int)countryid).name);
            // Centres the sprite, a 7-unit gap and the label as one row: city width 50 and sprite
            // width 30 give xoffset 87, sprite x -28.5 and label x -6.5.
            int xoffset = (city.width + contry.width + width);
            contry.transform.localPosition = Vector3.right * (-(xoffset) * 0.5f + contry.width * 0.5f);
            city.transform.localPosition = Vector3.right * (-(xoffset) * 0.5f + contry.width + width);
        }
    }

    void Update()
    {
        transform.localScale = Vector3.one * Mathf.Clamp( CameraFollow.Size*Key/Parent.localScale.x, 0.001f,0.017f);
        if (transform.parent.localScale.x > 1.2f)
        {
            widget.alpha = 1f;
        }
        else widget.alpha = 0;

    }
}
