/*
 * Each frame, turns Rewired player 0 buttons on desktop, or screen touches on mobile, into one
 * value in the shared InputStates.input_type_state, then copies it to last_input_type_state.
 * Desktop jump and switch presses are gated by flags on the in-game menu. Switch is also gated by
 * its cooldown, the alive state and the RUNNING gameplay state. On mobile, a touch right of the
 * screen midpoint means switch and one left of it means jump. Start must run before Update because
 * it fetches the player.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.Events;

public class DeviceInput : MonoBehaviour {
	/// <summary>
	/// Filled from Input.touches in each mobile frame and cleared at the end of that frame, so it
	/// only ever holds the current frame's touches.
	/// </summary>
	private Dictionary<Touch, InputStates.INPUT_TYPE> touch_indices = new Dictionary<Touch, InputStates.INPUT_TYPE>();
	/// <summary>
	/// Seconds a touch must spend in its Began phase before it counts as held.
	/// </summary>
	private float time_threshhold = 0.1f;
	private bool jump_held, switch_held, touch_held;
	private float switch_hold, jump_hold;

	private Rewired.Player player;
	private InGameMenu menu;

	// Use this for initialization
	void Start () {
		player = ReInput.players.GetPlayer(0);
	}
	
	private int skerBarks = 0;
	// Update is called once per frame
	void Update () {
		if (player.GetButtonDown("Bark")) {
			// PlaySound's result gates the achievement, so the achievement unlocks only if the
			// bark sound played for a living player on that level.
			if ((PlayerAliveState.player_alive_state == ALIVE_STATE.ALIVE) && SoundManager.PlaySound("SFX_Bark_1")) {
				if (LevelManager.levelData.level == 8) {
					AchievementManager.Instance.UnlockAchievementAsync(AchievementDefinition.BarkAtSker, true);
				}
			}
		}

		// Releasing either button clears the state before this frame's presses are read.
		if (player.GetButtonUp("Jump") || player.GetButtonUp("Switch")) {
			InputStates.input_type_state = InputStates.INPUT_TYPE.NONE;
		}
		if (DeviceInfo.platform.Equals(DeviceInfo.PLATFORM.DESKTOP)) {
			if (player.GetButtonDown("Jump")) {
				try {
					// If the menu object is absent, Find returns null and GetComponent throws; the
					// catch then treats the press as a plain jump.
					menu = GameObject.Find("C_InGameMenus/MenuScript").GetComponent<InGameMenu>();
					// The first jump press after the menu closes is used up by clearing
					// justClosed, and no jump is issued.
					if (!menu.justClosed) {
						if (!menu.jumpDisabled) {
							InputStates.input_type_state = InputStates.INPUT_TYPE.JUMP;
						}
					} else
						menu.justClosed = false;
				} catch (NullReferenceException jumpMenuException) {
					InputStates.input_type_state = InputStates.INPUT_TYPE.JUMP;
				}
			} else if (player.GetButtonDown("Switch")) {
				try {
					GameObject inGameMenu = GameObject.Find("C_InGameMenus/MenuScript");
					// A switch needs a cooled-off switch, a living player and the RUNNING state,
					// as well as the menu allowing it.
					if (null != inGameMenu) {
						menu = GameObject.Find("C_InGameMenus/MenuScript").GetComponent<InGameMenu>();
						if (!menu.switchDisabled) {
							if (DimensionSwitch.current_switch_coolOff <= 0f) {
								if (PlayerAliveState.player_alive_state != ALIVE_STATE.DEAD) {
									if (GamePlayState.gameplay_state == GamePlayState.GAMEPLAY_STATE.RUNNING) {
										InputStates.input_type_state = InputStates.INPUT_TYPE.SWITCH;
									}
								}
							}
						}
					}

					if (!menu.switchDisabled) {
						if (DimensionSwitch.current_switch_coolOff <= 0f) {
							if (PlayerAliveState.player_alive_state != ALIVE_STATE.DEAD) {
								if (GamePlayState.gameplay_state == GamePlayState.GAMEPLAY_STATE.RUNNING) {
									InputStates.input_type_state = InputStates.INPUT_TYPE.SWITCH;
								}
							}
						}
					}
				} catch (NullReferenceException switchMenuException) {
					Debug.LogError(switchMenuException.Message);
				}
			} else if (player.GetButtonDown("Bark")) {
				InputStates.input_type_state = InputStates.INPUT_TYPE.BARK;
			} else
				InputStates.input_type_state = InputStates.INPUT_TYPE.NONE;
		} else if (DeviceInfo.platform.Equals(DeviceInfo.PLATFORM.MOBILE)) {
			
			// Reset each frame so the result reflects only touches acting in this frame.
			InputStates.input_type_state = InputStates.INPUT_TYPE.NONE;
			if (Input.touchCount > 0) {
				foreach (var t in Input.touches) {
					// A touch exactly on center_point matches neither branch and is ignored.
					if (t.position.x > DeviceInfo.center_point) {
						touch_indices[t] = InputStates.INPUT_TYPE.SWITCH;
					} else if (t.position.x < DeviceInfo.center_point) {
						touch_indices[t] = InputStates.INPUT_TYPE.JUMP;
					}
				}
			} else {
				InputStates.input_type_state = InputStates.INPUT_TYPE.NONE;
				// Lifting every finger resets both hold timers and held flags.
				switch_hold = jump_hold = 0f;
				switch_held = jump_held = false;
			}

			foreach (var pair in touch_indices) {
				var t = pair.Key;
				var input = pair.Value;
				switch (input) {
					case InputStates.INPUT_TYPE.SWITCH:
						switch (t.phase) {
							case TouchPhase.Began:
								if (!switch_held) {
									InputStates.input_type_state = InputStates.INPUT_TYPE.SWITCH;
								}

								// Example: with a deltaTime of 0.05, two Began frames reach 0.1,
								// so switch_held becomes true and later Began frames stop setting
								// SWITCH until the touch ends.
								switch_hold = switch_hold + t.deltaTime;
								if (switch_hold >= time_threshhold) {
									switch_hold = 0f;
									switch_held = true;
								}
								break;
							// Ending or cancelling the touch clears the state and its hold
							// tracking, so the next touch can act again.
							case TouchPhase.Ended:
							case TouchPhase.Canceled:
								InputStates.input_type_state = InputStates.INPUT_TYPE.NONE;
								switch_hold = 0f;
								switch_held = false;
								break;
						}
						break;
					case InputStates.INPUT_TYPE.JUMP:
						switch (t.phase) {
							case TouchPhase.Began:
								if (!jump_held) {
									InputStates.input_type_state = InputStates.INPUT_TYPE.JUMP;
								}
								jump_hold = jump_hold + t.deltaTime;
								if (jump_hold >= time_threshhold) {
									jump_hold = 0f;
									jump_held = true;
								}
								break;
							case TouchPhase.Ended:
							case TouchPhase.Canceled:
								InputStates.input_type_state = InputStates.INPUT_TYPE.NONE;
								jump_hold = 0f;
								jump_held = false;
								break;
						}
						break;
					case InputStates.INPUT_TYPE.BARK:
						SoundManager.PlaySound("SFX_Bark_1");
						break;
				}
			}
			touch_indices.Clear();
		}
		InputStates.last_input_type_state = InputStates.input_type_state;
	}
}
