/*
 * Tracks the park and alley being viewed. It starts from the player's current ones and changes
 * only through ChangeToAlley, which always takes the park from the chosen alley so the two stay
 * consistent.
 */
using System.Linq;
using UnityEngine;
using JaltaBex.Shared.Bl;

public class ParkLocationViewer
{
    private Player _playerBl;
    private Park _currentPark;
    private Alley _currentAlley;

    public ParkLocationViewer(Player playerBl) {
        _playerBl = playerBl;
        _currentPark = _playerBl.ParkManager.Current;
        _currentAlley = _currentPark.CurrentAlley;

        // A coming-soon alley is not shown, so the view falls back to the first park and its first
        // alley. With no parks, the park becomes null while the coming-soon alley is kept.
        if (_currentAlley.IsComingSoon) {
            _currentPark = _playerBl.ParkManager.Parks.FirstOrDefault();
            if (_currentPark != null) {
                _currentAlley = _currentPark.Alleys.FirstOrDefault();
            }
        }
    }

    public Park currentPark {
        get {
            return _currentPark;
        }
    }

    public Alley currentAlley {
        get {
            return _currentAlley;
        }
    }

    public void ChangeToAlley(string alleyStaticId)
    {
        Alley alley = _playerBl.ParkManager.GetAlleyById(alleyStaticId);
        ChangeToAlley(alley);
    }

    public void ChangeToAlley (Alley alley)
    {
        _currentPark = alley.Park;
        _currentAlley = alley;
    }

    public void Dispose ()
    {
        _playerBl = null;
    }
}
