/*
 * A plain class with no members, carrying no state or behaviour.
 */
using UnityEngine;

public class SystemAction {
}
