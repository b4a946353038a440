/*
 * Copies the SE and BGM volumes from the parameter table into their sliders and writes a composed
 * version string into a label.
 */
using System.Collections;

//-----------------------------------------------
public class ZZVRP_Option : solvoLix.View.ZZViewReceiverPanel
{
    //-----------------------------------------------
    public ZZVRP_Option()
    {
    }

    //-----------------------------------------------
    public void UpdateOption(Hashtable _parameter)
    {
        // 各音量設定を取得
        float se = (float)_parameter[ "seVolume" ];
        // Each value must be a boxed float, because the unboxing cast throws on a missing key or
        // any other type.
        float bgm = (float)_parameter[ "bgmVolume" ];

        // 表示を更新
        this.sliderBars[ "Slider - SE" ].Value = se;
        this.sliderBars[ "Slider - BGM" ].Value = bgm;

        // The label reads "ver. " followed by bundle, platform and assets versions joined by dots,
        // then the rule version in parentheses.
        this.labels[ "Label - Version" ].Text = "ver. " + Version.bundleVersion + "." + Version.platformVersion + "." + Version.assetsVersion + " (" + Version.ruleVersion + ")";
    }

    //-----------------------------------------------
}
