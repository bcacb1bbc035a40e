/*
 * Shows one level target's progress. updateItem adopts the target's icon as the displayed renderer
 * and syncs the counts. move flies a copy of a collected item to that icon and advances the shown
 * count by one when it lands. _inMove keeps updateItem from overwriting the count during a flight,
 * and _finished freezes the display once the goal is met. Residue targets count downward and
 * finish when complete falls to amount or below.
 */
using DG.Tweening.Plugins.Core;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Assets.Match3.Scripts.Managers;
using Assets.Match3.Scripts.Utilities;
using Assets.Match3.Scripts.Constants;
using static Timers;

namespace Assets.Match3.Scripts.Graphic {
    public class DisplayTarget : DisplayObject {
        public GameObject container = null;
        public TextMeshProUGUI textField = null;
        public NumTweenTextController tweenTextController;
        public GameObject complete = null;

        private TargetItem _item = null;
        private DisplayObject _renderer = null;

        private int _amount = 0;
        private int _complete = 0;
        private Boolean _finished = false;
        private Boolean _inMove = false;

        private bool _animationInProgress = false;

        public TargetItem item {
            get {
                return _item;
            }
            set {
                _item = value;
            }
        }

        public void updateItem() {
            if (_finished) {
                return;
            }

            // When the target's icon object changes, the old children are destroyed and the new
            // icon is reparented into the container.
            if (_renderer != item.icon) {
                for (int i = container.transform.childCount - 1; i >= 0; i--) {
                    Destroy(container.transform.GetChild(i).gameObject);
                }

                _renderer = item.icon;
                _renderer.transform.SetParent(container.transform, false);
            }

            if (!_inMove) {
                setAmount(true);
            }
        }

        /// <summary>
        /// Forced calls copy item.complete. Unforced calls move the shown count one step, +1 or -1
        /// for residue, so shown 3 becomes 4 and each landing flight shows one increment.
        /// </summary>
        private void setAmount(Boolean force = false) {
            if (item.amount != _amount || item.complete != _complete) {
                _amount = item.amount;
                _complete = force ? item.complete : _complete + (!item.residue ? 1 : -1);
                tweenTextController.setText(_complete, _amount);

                if (!item.residue) {
                    _finished = item.complete >= item.amount;
                }
                else {
                    _finished = item.complete <= item.amount;
                }

                if (_finished) {
                    if (complete != null) {
                        complete.SetActive(true);
                    }
                    if (textField != null) {
                        textField.gameObject.SetActive(false);
                    }
                }
            }
        }

        public void move(GameItem item) {
            DisplayObject displayObject = null;
            // Returns at once if the target is already met, so no flight starts.
            if (!_item.residue ? _item.complete >= _item.amount : _item.complete <= _item.amount) {
                return;
            }
            _inMove = true;

            UnityAction actionComplete = delegate () {
                _animationInProgress = false;
            };

            OnTimerHandler animationCompleteHandler = delegate (object sender) {
                actionComplete.Invoke();
            };

            // On landing, updates the count and plays the icon's receive effect at most once per
            // 0.5 s. It then disposes the flying copy.
            UnityAction actionDisapear = delegate () {
                setAmount(false);

                if (!_animationInProgress) {
                    Transition.targetReceive(((DisplayItem)_renderer).prefab);
                    _animationInProgress = true;
                    Timers.addTimer(new SimpleTimer(0.5f, animationCompleteHandler), this);
                }

                _inMove = false;

                displayObject.dispose();
            };
            UnityAction actionVisible = delegate () {
                displayObject.gameObject.SetActive(true);
            };

            displayObject = item.getRenderer(Catalogue.stage);
            displayObject.gameObject.SetActive(false);
            // Uses the icon's world scale as the copy's local scale so the copy matches the icon's
            // size.
            displayObject.transform.localScale = item.icon.transform.lossyScale;
            displayObject.transform.position = new Vector3(item.icon.transform.position.x, item.icon.transform.position.y, item.icon.transform.position.z - 15);


            // Pop up
            UnityEvent eDisappear = new UnityEvent();
            eDisappear.AddListener(actionDisapear);
            UnityEvent eStart = new UnityEvent();
            eStart.AddListener(actionVisible);

            // Items of subtype 50 use the collectable transition; both branches end at this
            // target's icon.
            if (item.staticObject.isSubtype(50)) {
                Transition.moveToTargetCollectable(displayObject, _renderer.transform.position.x, _renderer.transform.position.y, EffectType.MOVE_TO_TARGET.init(item.data), eDisappear, eStart);
            }
            else {
                Transition.moveToTarget(displayObject, _renderer.transform.position.x, _renderer.transform.position.y, EffectType.MOVE_TO_TARGET.init(item.data), eDisappear, eStart);
            }
            
        }

        /// <summary>
        /// Clears the references before the base dispose.
        /// </summary>
        public override void dispose() {
            _item = null;
            _renderer = null;

            base.dispose();
        }
    }
}
