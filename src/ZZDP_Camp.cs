/*
 * Holds what is chosen in camp: a target job and partner, a summoned partner, and a selected
 * waypoint where −1 means none; InitCampData returns all of these to that empty state.
 */
using UnityEngine;

public class ZZDP_Camp
{
    private ZZDP_Job            targetJob;
    private ZZDP_Partner        targetPartner;
    private ZZDP_Partner        summonedPartner;
    private int                 selectedWayPoint    = -1;

    public ZZDP_Camp()
    {

    }

    public ZZDP_Job TargetJob
    {
        get { return targetJob; }
        set { targetJob = value; }
    }

    public ZZDP_Partner TargetPartner
    {
        get { return targetPartner; }
        set { targetPartner = value; }
    }

    public ZZDP_Partner SummonedPartner
    {
        get { return summonedPartner; }
        set { summonedPartner = value; }
    }

    public int SelectedWayPoint
    {
        get { return selectedWayPoint; }
        set { selectedWayPoint = value; }
    }

    public void InitCampData()
    {
        TargetPartner = null;
        TargetJob = null;
        SummonedPartner = null;
        SelectedWayPoint = -1;
    }
}
