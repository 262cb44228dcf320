/*
 * Holds three inspector-assigned GameObject references for other scripts; it has no behaviour of
 * its own.
 */
using UnityEngine;

public class StarterPackComponents : MonoBehaviour {

    public GameObject StarterPack1;

    public GameObject StarterPack2;

    public GameObject MegaDeal;
}
