/*
 * Adds the Amplify Color image effect; all behaviour comes from AmplifyColorBase.
 */
using UnityEngine;

[ExecuteInEditMode]
[ImageEffectTransformsToLDR]
[AddComponentMenu( "Image Effects/Amplify Color" )]
public sealed class AmplifyColorEffect : AmplifyColorBase
{

}
