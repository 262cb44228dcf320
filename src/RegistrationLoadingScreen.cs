/*
 * Registration loading screen that declares nothing itself and inherits everything from Screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegistrationLoadingScreen : Screens {
}
