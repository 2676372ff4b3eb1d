/*
 * Crystal variant with the same magnet-following collection behaviour.
 */
using UnityEngine;

public class TCurrency : Crystal
{

}
