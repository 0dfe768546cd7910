/*
 * Shows a three-step guide with exactly one step object active at a time. The Next button runs
 * NextStep, which advances curIndex and redraws until the last step is reached. A click on the
 * last step calls NetworkUpdater.instance.Login with the static loginName, which must be set
 * before that click. curIndex is not reset in Open, so reopening the panel shows the step it was
 * on.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewGuidePanel : BaseUIPanel
{
    List<GameObject> StepList;
    public static string loginName = string.Empty;
    public override void Awake()
    {
        base.Awake();
        curPanel = UIPanelType.NewGuidePanel;
        StepList = new List<GameObject>();
        AddScript();
    }

    public void AddScript()
    {
         StepList.Add(Get("Step_1").gameObject);
        StepList.Add(Get("Step_2").gameObject);
        StepList.Add(Get("Step_3").gameObject);

        UIEventListener.Get(Get("Next").gameObject).onClick = NextStep;
    }

    int curIndex = 0;

    public override void Open()
    {
        base.Open();
        RefreshPanel();
    }

    void RefreshPanel()
    {
        for (int i = 0; i < StepList.Count; i++)
        {
            if (i == curIndex)
                StepList[i].SetActive(true);
            else StepList[i].SetActive(false);
        }
    }


    public void NextStep(GameObject go)
    {
        if (curIndex < StepList.Count - 1)
        {
            curIndex++;
            RefreshPanel();
        }
        else
        {
            NetworkUpdater.instance.Login(loginName);
        }
    }
}
