/*
 * A MapElement subtype that declares no members of its own.
 */
using UnityEngine;

public class NavPointElement : MapElement {
}
