/*
 * Empty abstract MonoBehaviour base; behavior comes only from classes deriving from it.
 */
using UnityEngine;

public abstract class GameConfigManagerBase : MonoBehaviour
{
}
