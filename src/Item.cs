/*
 * Component holding a single public integer field, item, for other scripts to read.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    public int item;
}
