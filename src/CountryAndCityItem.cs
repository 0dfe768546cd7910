/*
 * Shows a country flag sprite and a city label for a rank row. When no flag is shown, the label
 * moves to the midpoint between its own position and the flag's. Set must run before Rend.
 */
using UnityEngine;

public class CountryAndCityItem
{
    UILabel cityLabel;
    UISprite countrySpr;

    Vector3 countryPos = Vector3.zero;
    Vector3 cityPos = Vector3.zero;
    Vector3 midPos = Vector3.zero;

    public CountryAndCityItem()
    {

    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="country"></param>
    /// <param name="city"></param>
    public void Set(UISprite country, UILabel city)
    {
        countrySpr = country;
        countryPos = countrySpr.transform.localPosition;
        cityLabel = city;
        cityPos = cityLabel.transform.localPosition;
        // This is the midpoint of the two layout positions. For example, a flag at (0,0,0) and a
        // label at (100,0,0) give (50,0,0).
        midPos = (countryPos + cityPos) * 0.5f;
    }

    /// <summary>
    /// 渲染
    /// </summary>
    /// <param name="countryID"></param>
    /// <param name="cityID"></param>
    public void Rend(uint countryID, uint cityID)
    {
        // Both IDs set gives the flag plus the city name. Only the country set gives the flag plus
        // the country's configured name in the city slot. Country 0 hides the flag and centres the
        // city text at midPos, even when cityID is also 0.
        if (countryID > 0 && cityID > 0)
        {
            RendSprite(QQMath.GetCountryStr((int)countryID), true);
            RendLabel(QQMath.GetCityStr((int)cityID), cityPos);
        }
        else if (countryID > 0 && cityID == 0)
        {
            RendSprite(QQMath.GetCountryStr((int)countryID), true);
            RendLabel(Config.ConfigManager.Instance.GetCountryConfig((int)countryID).name, cityPos);
        }
        else
        {
            RendSprite(string.Empty, false);
            RendLabel(QQMath.GetCityStr((int)cityID), midPos);
        }
    }

    #region

    void RendSprite(string str, bool isRend)
    {
        if (countrySpr != null)
        {
            countrySpr.gameObject.SetActive(isRend);
            countrySpr.spriteName = str;
            countrySpr.transform.localPosition = countryPos;
        }
    }

    void RendLabel(string str, Vector3 pos)
    {
        if (cityLabel != null)
        {
            cityLabel.gameObject.SetActive(true);
            cityLabel.text = LanguageManager.GetLanguage(str);
            cityLabel.transform.localPosition = pos;
        }
    }

    #endregion
}
