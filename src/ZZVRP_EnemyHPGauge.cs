/*
 * Drives an enemy HP display made of two progress bars and a text readout. RefreshEnemyHPGauge
 * sets everything at once; the damage and heal methods then tween from the last recorded HP to the
 * new one. iTween calls the private update methods by name while the tween runs.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;


public class ZZVRP_EnemyHPGauge : solvoLix.View.ZZViewReceiverPanel 
{
    /// <summary>
    /// Divisor for every bar fraction and label; each public call overwrites it, and the running
    /// tweens read it.
    /// </summary>
    private int maxHp;
    /// <summary>
    /// Start point for the next tween. It is replaced as soon as a tween starts, so a call that
    /// arrives mid-tween starts from the old target, not from the value on screen.
    /// </summary>
    private int preHp;
    public ZZVRP_EnemyHPGauge()
    {
    }
    
    public void RefreshEnemyHPGauge(Hashtable _param)
    {
        maxHp = (int)_param["maxHp"];
        int currentHp = (int)_param["currentHp"];
        progressBars["ProgressBar - Normal"].Value = (float)currentHp / (float)maxHp;
        progressBars["ProgressBar - White"].Value = (float)currentHp / (float)maxHp;
        labels["TextMesh - HP"].Text = currentHp + "/" + maxHp;
        preHp = currentHp;
        labels["Label - Name"].Text = solvoLix.Manager.ZZLocalizationManager.Instance.Get((string)_param["name"]);

        if (sprites.ContainsKey ("Sprite - RetireButton"))
        {
            sprites["Sprite - RetireButton"].SpriteName = solvoLix.Manager.ZZLocalizationManager.Instance.Get ("UI_Menu_Retire");
        }
    }
    
    public void ShowFXNormalEnemyDamage(Hashtable _param)
    {
        maxHp = (int)_param["maxHp"];
        int currentHp = (int)_param["currentHp"];
        
        // normal & white
        progressBars["ProgressBar - Normal"].Value = (float)currentHp / (float)maxHp;
       
        // The white bar lags behind. With preHp 100, currentHp 60 and maxHp 100, the normal bar
        // drops to 0.6 at once. The white bar and the label hold for 0.4 s, then slide from 100 to
        // 60 over 0.2 s.
        iTween.ValueTo(gameObject, iTween.Hash("from", (float)preHp, "to", (float)currentHp, "time", 0.2f, "delay", 0.4f, "onupdate","UpdateEnemyHealthValue"  ));
        Debug.Log(preHp + " " + currentHp);
        preHp = currentHp;
    }
    
    public void ShowFXNormalEnemyHeal(Hashtable _parameter)
    {
        maxHp = (int)_parameter["maxHp"];
        int currentHp = (int)_parameter["currentHp"];

        // Healing moves both bars together with no delay, so no white trail shows.
        iTween.ValueTo(gameObject, iTween.Hash("from", (float)preHp, "to", (float)currentHp, "time", 0.4f, "onupdate", "UpdateEnemyHealthHealValue"));

        preHp = currentHp;
    }

    void UpdateEnemyHealthValue(float _value)
    {
        labels["TextMesh - HP"].Text = (int)_value + "/" + maxHp;
        progressBars["ProgressBar - White"].Value = _value / maxHp;

    }

    void UpdateEnemyHealthHealValue(float _value)
    {
        labels["TextMesh - HP"].Text = (int)_value + "/" + maxHp;
        progressBars["ProgressBar - Normal"].Value = _value / maxHp;
        progressBars["ProgressBar - White"].Value = _value / maxHp;
    }
    
    public void ShowFXEnemyStatus(Hashtable _param)
    {
        // The true flag makes the target relative, so each call moves the panel a further 55 units
        // down from wherever it is.
        HOTween.To(gameObject.transform, 0.15f, new TweenParms().Prop("localPosition", new Vector3(0, -55, 0), true).Ease(EaseType.Linear));
    }
}
