/*
 * A component with no members; the scene only needs one to reference.
 */
using UnityEngine;

public class OpenLink : MonoBehaviour
{
}
