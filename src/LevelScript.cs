/*
 * Holds only inspector-set prefabs, start points, parents and counts, grouped as roads, lights,
 * trees, rocks and cars; it has no methods, so nothing in it uses them.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelScript : MonoBehaviour
{
    //roads
    public GameObject go;
    public Transform startPosition;
    public int count;

    public GameObject roadPrefab;

    public Transform dikeyStartPos;
    public int dikeyRoadCount;

    public Transform yatayStartPos;
    public int yatayCount;

    //lights
    public GameObject lightPrefab;
    public Transform lightDikeyStartPos;
    //trees

    public GameObject tree1;
    public GameObject tree2;
    public Transform treesParent;
    public int treeCount;

    public Transform localTreeParent;
    public Transform localTreeStartPosition;
    public int localTreeCount;


    //rocks
    public GameObject rock;
    public GameObject flower;
    public int rockCount;
    public Transform rockStartPoint;
    public Transform rockParent;

    //cars
    public List<GameObject> cars;
    /// <summary>
    /// carCount and the cars list are independent, and nothing here ties the count to the list
    /// length.
    /// </summary>
    public int carCount;
    public Transform carsParent;

}
