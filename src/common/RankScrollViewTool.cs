using System.Collections.Generic;
using UnityEngine;

namespace common
{
    /// <summary>
    /// The rank list inside a scroll view. Rows are copies of the hidden child "Item", stacked
    /// ItemHeight apart; a row has the children Rank, Icon, Sex, UserName, Add and EatNum, shows the
    /// player's own name in green, and a tap opens that player (RankUserButton).
    /// </summary>
    public class RankScrollViewTool : MonoBehaviour
    {
        public float ItemHeight = 80f;
        private GameObject template;
        private List<GameObject> rows = new List<GameObject>();

        /// <summary>
        /// Bound on first use: RankPanel may clear the list while this object is still inactive.
        /// </summary>
        private GameObject Template
        {
            get
            {
                if (template == null)
                {
                    template = transform.Find("Item").gameObject;
                    template.AddComponent<RankUserButton>().Button = RankUserButton.ButtonType.Select;
                    template.SetActive(false);
                }
                return template;
            }
        }

        public void Clear()
        {
            foreach (GameObject go in rows)
            {
                Destroy(go);
            }
            rows.Clear();
        }

        public void AddItem(RankUserInfo info)
        {
            GameObject go = Instantiate(Template) as GameObject;
            Transform t = go.transform;
            t.parent = Template.transform.parent;
            t.localPosition = Template.transform.localPosition + Vector3.down * (ItemHeight * rows.Count);
            t.localScale = Vector3.one;
            go.SetActive(true);
            rows.Add(go);

            t.Find("Rank").GetComponent<UILabel>().text = info.Rank.ToString();
            t.Find("Icon").GetComponent<UISprite>().spriteName = info.Icon.ToString();
            t.Find("Sex").GetComponent<UISprite>().spriteName = ResNameTool.GetSex((int)info.Sex);
            UILabel name = t.Find("UserName").GetComponent<UILabel>();
            name.text = info.isSelf ? "[00ff00]" + info.UserName + "[-]" : info.UserName;
            t.Find("Add").GetComponent<UILabel>().text = "+" + info.Add;
            t.Find("EatNum").GetComponent<UILabel>().text = info.EatNum.ToString();

            RankUserButton button = go.GetComponent<RankUserButton>();
            button.SetIndex((int)info.Rank - 1);
            button.SetId(info.ID);
        }
    }
}
