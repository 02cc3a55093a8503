/*
 * Brings the database schema to the latest version when this component's scene starts.
 */
using UnityEngine;

public class Database_Sample : MonoBehaviour
{

    void Start()
    {
        Util.Log("IS DONE  Database_Sample time" + System.DateTime.Now.Ticks);
        Database.MigrateSchemaToLatest();
    }



    void Update()
    {

    }

}
