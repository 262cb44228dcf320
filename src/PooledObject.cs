/*
 * Marks an object as poolable. Its type selects its PoolManager sublist, and its hooks hide it
 * under the pooler found at Awake when it is returned, or unparent and show it when it is taken.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour
{
    public PoolManager.ObjectList type;
    
    public PoolManager pooler;

    public void Awake()
    {
        pooler = GameObject.FindObjectOfType<PoolManager>();
    }


    public virtual void OnPooled() {
        this.gameObject.SetActive(false);
        this.gameObject.transform.parent = pooler.gameObject.transform;
    }

    public virtual  void OnDepooled() {
        this.gameObject.transform.parent = null;
        this.gameObject.SetActive(true);
    }
}
