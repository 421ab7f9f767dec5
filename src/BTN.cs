/*
 * A component that only holds a UILabel in its _lblName field.
 */
using UnityEngine;

public class BTN : MonoBehaviour
{
    public UILabel _lblName;
}
