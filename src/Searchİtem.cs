/*
 * Remembers the starting material and, whenever a different material is assigned, restores it
 * after five seconds; isChange keeps only one restore coroutine pending at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Searchİtem : MonoBehaviour
{
    Material ownMat;
    bool isChange;
    void Start()
    {
        ownMat = GetComponent<MeshRenderer>().material;
        
    }

    void Update()
    {
        if (GetComponent<MeshRenderer>().material != ownMat && !isChange)
        {
            isChange = true;
            StartCoroutine(Count());
        }
    }

    IEnumerator Count()
    {
        yield return new WaitForSeconds(5);
        GetComponent<MeshRenderer>().material = ownMat;
        isChange = false;
    }
}
