/*
 * A component whose lifecycle methods and tree and clan transition handlers all have empty bodies,
 * so attaching it adds no behavior.
 */
using JaltaBex.Client;
using JaltaBex.Shared.Bl;
using UnityEngine;

public class ClanScreenController : MonoBehaviour
{
    private void Awake()
    {
    }

    private void Start()
    {
    }
    
    
    private void treeToClanStartHandler()
    {

    }

    private void treeToClanEndHandler()
    {

    }

    private void clanToTreeStartHandler()
    {
    }
    private void clanToTreeEndHandler()
    {
    }
}
