/*
 * Keeps reusable game objects in one list per ObjectList kind, so gameplay can take and give back
 * instances instead of creating and destroying them. Awake builds the lists and prefills only the
 * kinds that the current GameManager mode selects. GetFromPool takes the first stored instance or
 * makes a new one, and ReturnToPool puts an instance back through its PooledObject. Both rely on
 * PooledObject's hooks to switch the object on or off and to set its parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    public GameObject[] ItemsToPool;
    public int poolLimit;
    public bool canGrow;

    /// <summary>
    /// The outer index is the ObjectList value, so ItemsToPool must list prefabs in enum order: for
    /// example ring2 is 4, so ItemsToPool[4] must be the ring2 prefab.
    /// </summary>
    List<List<GameObject>> Pool;
    private PooledObject component;

    public enum ObjectList
    {
        cubeTower=0,ring1,mutagen,coinPouch,ring2,ring3,coinPFX
    }

    private void Awake()
    {
        // InitPool reads GameManager.instance, so GameManager must be set up before this Awake
        // runs.
        InitPool();
    }


    void InitPool()
    {
        Pool = new List<List<GameObject>>();


        for (int i = 0; i < ItemsToPool.Length; i++)
        {
            List<GameObject> subList = new List<GameObject>();
            if ((isTower() && i == (int)ObjectList.cubeTower) || (GameManager.instance.gameMode == GameManager.GameMode.Rings && (i == (int)ObjectList.ring1 || i == (int)ObjectList.ring2 || i == (int)ObjectList.ring3)) || (isMutator() && i == (int)ObjectList.mutagen || i == (int)ObjectList.coinPouch || i == (int)ObjectList.coinPFX))
            {
                for (int j = 0; j < poolLimit; j++)
                {
                    GameObject go = Instantiate(ItemsToPool[i]);
                    go.SetActive(false);
                    go.transform.parent = this.gameObject.transform;
                    subList.Add(go);
                }
            }
            
                // Every kind gets a sublist, even an empty one, so indexing by ObjectList stays
                // valid.
                Pool.Add (subList);
            
        }
    }

    bool isTower()
    {
        if(GameManager.instance.gameMode==GameManager.GameMode.Towers || (GameManager.instance.gameMode==GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode==GameManager.GameMode.Towers))
        {
            return true;
        }
        return false;
    }

    bool isMutator()
    {
        if (GameManager.instance.gameMode == GameManager.GameMode.Mutators || (GameManager.instance.gameMode == GameManager.GameMode.WorldTour && GameManager.instance.worldTourGameMode == GameManager.GameMode.Mutators))
        {
            return true;
        }
        return false;
    }
    public GameObject GetFromPool(ObjectList item,Vector3 position=new Vector3(),Quaternion rotation=new Quaternion())
    {
        GameObject _item=null;
        // An empty sublist is not an error: a new inactive instance is made and left unparented,
        // and it joins the pool only when it is later returned.
        if (Pool[(int)item].Count ==0)
        {
            _item = GameObject.Instantiate(ItemsToPool[(int)item]);
            _item.SetActive(false);
        }
        else
        {
            _item = Pool[(int)item][0];
            Pool[(int)item].RemoveAt(0);
        }

        _item.transform.position = position;
        _item.transform.rotation = rotation;
        _item.transform.localScale = Vector3.one;

        _item.GetComponent<PooledObject>().OnDepooled();

        return _item;
    }

    public void ReturnToPool(GameObject obj)
    {
        component = null;
        component = obj.GetComponent<PooledObject>();

        if (component != null)
        {
            component.OnPooled();
            Pool[(int)component.type].Add(obj);
            
        }
        else
        {
            Destroy(obj);
        }
    }

}
