/*
 * Drives one battle unit each frame on top of BattleUnitController. Update turns the freeze,
 * stone, daze and silence buff tests into start, end and pause calls, runs the death fade, and
 * then picks a decision path (keyboard, AI or target move) from m_moveMode and m_mode. Those paths
 * only set m_move and m_move_z. FixedUpdate turns these into rigidbody velocity and a direct z
 * shift, and it also settles knockback. In CoopFight the owning client decides movement and
 * attacks and sends them through Photon RPCs (MoveRPC, MoveZRPC, attack), so every client applies
 * the same values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;

public class BattleUnitAI : BattleUnitController
{
	#region Member Variable

	/// <summary>
	/// Toggle flags set by setMove; while either is true, ManualUpdate moves the unit as if an
	/// arrow key were held.
	/// </summary>
	private bool moveRight;
	private bool moveLeft;

	// Timer used while a dead unit fades out.
	private float deadTime;

	// Set once the fade-out coroutine has started for the current death.
	private bool deadWaitingStarted;

	/// <summary>
	/// Keys read by ManualUpdate, each firing one action on the frame the key goes down.
	/// </summary>
	KeyCode m_restart = KeyCode.Space;

	KeyCode m_whenHit = KeyCode.A;				// <
	KeyCode m_whenAttack = KeyCode.Z;			// >
	KeyCode m_whenSkill = KeyCode.X;			// <>
	KeyCode m_whenDead = KeyCode.F1;			// times up
	KeyCode m_whenDazed = KeyCode.F2;			// dazed
	KeyCode m_whenVictory = KeyCode.F3;			// victory
	KeyCode m_whenKnocked = KeyCode.Backspace;		// knocked
	KeyCode m_whenNewSkill = KeyCode.D;			// new skill

	/// <summary>
	/// Force passed to knocked when m_whenKnocked is pressed; it is a public field, so Unity
	/// serializes it and it can be set in the inspector.
	/// </summary>
	public Vector2 m_force = Vector2.zero;
    #endregion

    // Update is called once per frame
    public override void Update()
    {
		base.Update ();

		// Read before the freeze and stoned flags are updated, so it can be compared with
		// isUnitPause after those updates to decide between pause and endPause.
		bool oldIsPause = isUnitPause;
		// Each new flag is the negation of buffEnableTest for its buff type, and the code below
		// treats true as the effect being in force.
		bool newIsFreeze = !m_unit.buffEnableTest (BooleanBuffEffect.BooleanBuffType.IsFreeze);
		bool newIsStoned = !m_unit.buffEnableTest (BooleanBuffEffect.BooleanBuffType.IsStoned);
		bool newIsDazed = !m_unit.buffEnableTest (BooleanBuffEffect.BooleanBuffType.IsDazed);
		bool newIsSilence = !m_unit.buffEnableTest (BooleanBuffEffect.BooleanBuffType.IsSilence);

		// Freeze and daze act only on transitions, by comparing the stored flag with the new one.
		// Ending freeze or stone also clears isUnitDazed, so a daze still active afterwards is
		// seen as new and startBuffDazed runs again.
		if (!isUnitFreeze && newIsFreeze) {
			startBuffFreeze ();
		} else if (isUnitFreeze && !newIsFreeze) {
			endBuffFreeze ();
			isUnitDazed = false;
		}
		isUnitFreeze = newIsFreeze;

		if (newIsStoned) {
			startBuffStoned ();
		} else if (isUnitStoned && !newIsStoned) {
			endBuffStoned ();
			isUnitDazed = false;
		}
		isUnitStoned = newIsStoned;

		// A dead unit is never left paused: endPause runs whenever it is dead and isUnitPause is
		// set.
		if (m_isDead && isUnitPause) {
			endPause ();
		} else if (!oldIsPause && isUnitPause) {
			pause ();
		} else if (oldIsPause && !isUnitPause) {
			endPause ();
		}

		// Daze changes are applied only while the unit is neither paused nor dead. If the daze
		// ends during a pause, the change is picked up on the first frame after the pause ends.
		if (!isUnitPause && !m_isDead) {
			if (!isUnitDazed && newIsDazed) {
				startBuffDazed ();
			} else if (isUnitDazed && !newIsDazed) {
				endBuffDazed ();
			}
			isUnitDazed = newIsDazed;
		}

		if (!isUnitSilence && newIsSilence) {
			if (GemController.Instance != null) {
				GemController.Instance.setSilence (this, true);
			}
		} else if (isUnitSilence && !newIsSilence) {
			if (GemController.Instance != null) {
				GemController.Instance.setSilence (this, false);
			}
		}
		isUnitSilence = newIsSilence;

		// Buff and silence syncing above still runs while m_isPause is set; only blinking, death
		// handling and movement below are skipped.
		if (m_isPause) {
			return;
		}

		if (m_isBlinking) {
			blinking();
		}

		// Once m_isDeadEnd is set, a single deadWaiting coroutine starts for this death.
		if (m_isDead) {
			if ( m_deadBehavior != null && m_deadBehavior.m_isDeadEnd && !deadWaitingStarted ){
				deadWaitingStarted = true;
				// The fade lasts 2.5 seconds. For the first 1.5 seconds alpha stays at 1, and then
				// it falls linearly to 0.
				StartCoroutine(deadWaiting(2.5f));
				
			}

			return;
		}
		// Cleared on every living frame, so a unit that is revived and dies again starts a new
		// fade.
		deadWaitingStarted = false;

		if (m_flyUnit) {
			// Flying units drift toward height 10 at 10 units per second and stop adjusting once
			// within 0.5 of it.
			if (Mathf.Abs (transform.position.y - 10f) > 0.5f) {
				// 10f可調
				float targetY = transform.position.y;
				if (transform.position.y > 10f) {
					targetY -= 10f * Time.deltaTime;
				} else {
					targetY += 10f * Time.deltaTime;
				}
				transform.position = new Vector3 (transform.position.x, targetY, transform.position.z);
			}
		}


        if ( isUnitActive) {

			// The attack cooldown counter grows only while the unit is active and attacking is
			// enabled. AIUpdate compares it with m_atkSpeed, and attackWithRangeOrMelee resets it
			// to zero.
			if (m_atkEnable) {
				// Add atk timer
				m_atkTimeCounter += Time.deltaTime;
			}

            switch(m_moveMode ){
                case ActionMode.NONE:
                    break;
                case ActionMode.NORMAL:
                    switch(m_mode ){
                        case AIMode.Manual:
						ManualUpdate();
                            break;
                        case AIMode.AI:
						AIUpdate();
                            break;
                    }
                    break;
                case ActionMode.TARGET_MOVE:
                    TargetMoveUpdate();
                    break;
            }
        }
    }

	/// <summary>
	/// Counts deadTime down by frame time. Alpha is Clamp01(deadTime / 1), so with 0.4 seconds left
	/// the renderers get alpha 0.4. After that the unit is disposed of according to game mode and
	/// camp.
	/// </summary>
	IEnumerator deadWaiting(float seconds){
		// deadTime use for setting timer.
		deadTime = seconds;
		while (deadTime > 0f)
		{
			// Every next period will minus deadTime, until this time to zero.
			deadTime -= Time.deltaTime;

			// The unit fades out during the last second.
			float targetCounter = Mathf.Clamp01(deadTime/1);// sec

			Color targetAlpha = new Color(1,1,1,targetCounter);
			gameObject.setRendererRecursive("_Color", targetAlpha);

			// Wait a frame before the next step.
			yield return null;
		}
		
		if ((BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight
			|| BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.NestCoopFight)
			|| BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.AleaCoopFight &&
			GetComponent<PhotonView>().isMine) {
			PhotonObjectCacher.RemoveGameObject(gameObject);
		} else if (m_unitCamp == UnitCamp.PLAYER && !IsMinion) {
			// A dead hero (not a minion) is swapped with a living bench hero if one exists.
			int nowIndex = BattleContorller.Instance.CharaList.IndexOf (this);
			int benchIndex = -1;
			// The loop does not stop at the first match, so benchIndex ends on the last living
			// bench hero in list order.
			foreach (var chara in BattleContorller.Instance.BenchCharaList)
			{
				if (!chara.IsDead) {
					benchIndex = BattleContorller.Instance.BenchCharaList.IndexOf(chara);
				}
			}

			if (benchIndex != -1) {
				BattleContorller.Instance.SwitchHeroFromBench(nowIndex, benchIndex);
			} 
			// A unit found in CharaList is only deactivated; a unit not in it (index -1) is
			// destroyed.
			if(nowIndex>-1) {
				this.gameObject.SetActive(false);
			} else {
				BattleContorller.Instance.battleUnitDestroy(this);
			}
		} else {
			BattleContorller.Instance.battleUnitDestroy(this);
		}

	}
		
	/// <summary>
	/// Runs on the physics step, where Time.deltaTime returns the fixed timestep. It applies the
	/// m_move and m_move_z values that Update set earlier.
	/// </summary>
	public override void FixedUpdate(){
		base.FixedUpdate ();

		if (m_isPause) {
			return;
		}

		if (m_isKnocked && (m_rigid != null)) {
			Vector2 vel = m_rigid.velocity;
			if (m_flyUnit) {
				if (Mathf.Abs (vel.x) > 1f) {
					if (vel.x > 0) {
						// Flying knockback loses 20 units per second of horizontal speed. For
						// example, at vel.x 5 with a 0.02 step the next value is 4.6. Once the
						// magnitude is 1 or less it snaps to 0, so the zero check below can pass.
						vel.x -= 20f * Time.deltaTime;
					} else {
						vel.x += 20f * Time.deltaTime;
					}
				} else {
					vel.x = 0;
				}
				m_rigid.velocity = new Vector2 (vel.x, m_rigid.velocity.y);
			}


			// Knockback ends only at zero velocity: right away for flyers, and for ground units
			// only while their BoxCollider2D touches the "Ground" layer (mask 1 << layer index).
			// The m_knockDrop callback then runs once and is cleared.
			if (m_rigid.velocity == Vector2.zero) {
				if (m_flyUnit) {
					m_isKnocked = false;
					m_moveEnable = true;
					if (m_knockDrop != null) {
						m_knockDrop (this);
						m_knockDrop = null;
					}
				} else if(GetComponent<BoxCollider2D>().IsTouchingLayers( 1 << LayerMask.NameToLayer( "Ground" ) ) == true ) {
					m_isKnocked = false;
					m_moveEnable = true;
					if (m_knockDrop != null) {
						m_knockDrop (this);
						m_knockDrop = null;
					}
				}
			}
		}

		// Move Able Feature add.
		if (m_moveEnable == false || Unit.isAbleToMove == false) {
			return;
		}

        switch (m_moveMode)
        {
            case ActionMode.NONE:
                if (m_rigid != null) m_rigid.velocity = new Vector2 (0, m_rigid.velocity.y);
                m_animator.SetFloat("Speed", 0);
                break;
            // This case has no statements, so TARGET_MOVE falls through and shares the NORMAL
            // physics below.
            case ActionMode.TARGET_MOVE:
                
            
            case ActionMode.NORMAL:
				if (m_isDead) {
					// When characters are dead, there is no speed.
					m_animator.SetFloat("Speed", 0);
				} else {
					// In CoopFight only the owner's PhotonView drives the rigidbody; other clients
					// still update the animator speed from the values the RPCs set.
					if (BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.CoopFight || GetComponent<PhotonView>().isMine) {
						if (m_rigid != null){
							if (m_idleWalkBehavior.IsIdleOrWalk) {
								// Horizontal motion goes through the 2D rigidbody, which has no z
								// axis, so depth is moved by shifting localPosition.z by speed
								// times frame time.
								m_rigid.velocity = new Vector2 (m_move * m_maxSpeed * BattleContorller.Instance.RUN_SPEED_RATIO, m_rigid.velocity.y);
								transform.localPosition += new Vector3 (0, 0, m_move_z * m_maxSpeed * BattleContorller.Instance.RUN_SPEED_RATIO * Time.deltaTime);
							} else {
								m_rigid.velocity = new Vector2(0, m_rigid.velocity.y);
							}
						}
					}
					// The walk animation uses the larger of the horizontal and depth inputs, so
					// moving only in depth still plays it.
					m_animator.SetFloat("Speed", Mathf.Max(Mathf.Abs(m_move), Mathf.Abs(m_move_z)));
				}
                break;
        }

    }

	/// <summary>
	/// m_move becomes 0 unless an arrow key or a setMove flag is active. When one is active, the
	/// value is snapped to +1 or -1 and the sprite is flipped to face that way.
	/// </summary>
	protected void ManualUpdate(){
		if (!Input.GetKey (KeyCode.RightArrow) && !Input.GetKey (KeyCode.LeftArrow) && moveRight == false && moveLeft == false) {
			m_move = 0;
		} else {
			m_move = Input.GetAxis ("Horizontal");
			if(moveRight){
				m_move = 1;
			}
			if (moveLeft) {
				m_move = -1;
			}
			if (m_move > 0) {
				m_move = 1;
				if (!m_facingRight) {
					flip ();
				}
			} else if (m_move < 0) {
				m_move = -1;
				if (m_facingRight) {
					flip ();
				}
			}
		}

		if (!m_isAtking) {
			bool atk = Input.GetKeyDown (m_whenAttack);
			if ( atk ) {
				attack ();
			}
		}

		if (Input.GetKeyDown (m_whenNewSkill)) {
			newSkillCast ();
		}

		if(Input.GetKeyDown( m_whenHit )){
			// Applies a test hit to the unit itself, with a random text type from 0 to 11 and a
			// random amount from 0 to 49, since integer Random.Range excludes its upper bound.
			hitted (
				this,
				(DamageTextController.TextType)UnityEngine.Random.Range(0,12),
				UnityEngine.Random.Range(0,50),
				false,
				true,
				true,
				1.2f );
		}

		if (Input.GetKeyDown (m_whenDazed)) {
			dazed (2f);
		}

		if (Input.GetKeyDown (m_whenDead) ) {
			timesUp ();
		}

		if (Input.GetKeyDown (m_whenVictory) ) {
			victory ();
		}

		if (Input.GetKeyDown (m_restart) ) {
			m_animator.SetTrigger("Restart");
		}

		if (Input.GetKeyDown(m_whenKnocked)) {
			knocked (m_force);
		}
	}

	/// <summary>
	/// Run on every client through AllBufferedViaServer by the owner's AIUpdate. Buffered calls are
	/// also replayed to clients that join later, so they start from the last sent move.
	/// </summary>
	[PunRPC]
	public void MoveRPC(float move){
		if (m_move != move) {
			m_move = move;
		}
	}

	[PunRPC]
	public void MoveZRPC(float moveZ){
		m_move_z = moveZ;
	}

	/// <summary>
	/// Sets m_move and m_move_z from scratch each frame. While the attack cooldown is still
	/// running, the unit only lines up in depth with m_targetZ (0.1 dead zone) and backs away from
	/// nearby units. Only after that does it advance or stop, depending on whether an enemy is in
	/// range.
	/// </summary>
	protected void AIUpdate(){
		if (BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.CoopFight) {
			m_move = 0;
			m_move_z = 0;

			if (!m_isAtking && m_atkTimeCounter >= m_atkSpeed && m_atkEnable) {
				attackWithRangeOrMelee ();
			}

			bool isMoveZ = false;
			// The unit backs away opposite to its facing, scaled by RANGE_RUNBACK_RATIO. Setting
			// isMoveZ keeps the advance step below from overriding this on the same frame.
			if (m_moveEnable && !m_isAtking && m_atkTimeCounter < m_atkSpeed && !m_isCasting && !m_isSkilling) {
				isMoveZ = true;
				float targetZ = m_targetZ;
				float nowLocalZ = transform.localPosition.z;
				if (targetZ > nowLocalZ+0.1f) {
					m_move_z = 1 * BattleContorller.Instance.RANGE_RUNBACK_RATIO;
				} else if (targetZ+0.1f < nowLocalZ) {
					m_move_z = -1 * BattleContorller.Instance.RANGE_RUNBACK_RATIO;
				} else {
					m_move_z = 0;
				}

				if (BattleContorller.Instance.IsOtherUnitInSafeDistance (this)) {
					m_move = (!m_facingRight ? 1 : -1) * BattleContorller.Instance.RANGE_RUNBACK_RATIO;
				}
			}

			// Player units behind the rightmost hero speed up. For example, with RunSpeed 4,
			// SPEEDUP_RANGE 3 and SPEEDUP_DENOMINATOR 5, a distance of 8 gives 4 × (1 + 5/5) = 8.
			if (m_unitCamp == UnitCamp.PLAYER) {
				var unit = BattleContorller.Instance.MostRightHero;
				if (unit != null) {
					float distance = unit.position.x - transform.position.x;

					if (distance > BattleContorller.Instance.SPEEDUP_RANGE) {
						m_maxSpeed = m_unit.RunSpeed * ( 1 + (distance - BattleContorller.Instance.SPEEDUP_RANGE)/BattleContorller.Instance.SPEEDUP_DENOMINATOR );
					} else {
						m_maxSpeed = m_unit.RunSpeed;
					}

				}
			}

			if (m_moveEnable && (m_idleWalkBehavior.IsIdleOrWalk) && !m_isAtking && !m_isCasting && !m_isSkilling && !isMoveZ) {
				// The attack check range is half the unit width plus the forward offset of
				// m_atkCheck, capped at ATTACK_CHECK_MAXIMUM_RANGE.
				bool isUnitInAttack = BattleContorller.Instance.IsOtherCampUnitInAttackDistance (this, Mathf.Min (BattleContorller.Instance.ATTACK_CHECK_MAXIMUM_RANGE, Width * 0.5f + m_atkCheck.localPosition.x));
				if (!isUnitInAttack && !BattleContorller.Instance.IsOtherUnitInSafeDistance (this)) {
					if (m_unitCamp == UnitCamp.PLAYER) {
						m_move = 1;
					} else {
						m_move = -1;
					}

					float targetZ = m_targetZ;
					float nowLocalZ =  transform.localPosition.z;
					if (targetZ > nowLocalZ+0.1f) {
						m_move_z = 1 * BattleContorller.Instance.RANGE_RUNBACK_RATIO;
					} else if (targetZ+0.1f < nowLocalZ) {
						m_move_z = -1 * BattleContorller.Instance.RANGE_RUNBACK_RATIO;
					} else {
						m_move_z = 0;
					}

				} else {
					m_move = 0;
				}
			} 
		} else {
			// Only the owning client decides. It builds the same result as above in locals and
			// sends MoveRPC or MoveZRPC only when a value differs from the current one; m_move and
			// m_move_z change when the RPC arrives.
			if (GetComponent<PhotonView>().isMine) {
				// Coop
				float newMove = 0;
				float newMoveZ = 0;

				if (!m_isAtking && m_atkTimeCounter >= m_atkSpeed && m_atkEnable) {
					attackWithRangeOrMelee ();
				}

				bool isMoveZ = false;
				if (m_moveEnable && !m_isAtking && m_atkTimeCounter < m_atkSpeed && !m_isCasting && !m_isSkilling) {
					isMoveZ = true;
					float targetZ = m_targetZ;
					float nowLocalZ = transform.localPosition.z;
					if (targetZ > nowLocalZ+0.1f) {
						newMoveZ = 1 * BattleContorller.Instance.RANGE_RUNBACK_RATIO;
					} else if (targetZ+0.1f < nowLocalZ) {
						newMoveZ = -1 * BattleContorller.Instance.RANGE_RUNBACK_RATIO;
					} else {
						newMoveZ = 0;
					}

					if (BattleContorller.Instance.IsOtherUnitInSafeDistance (this)) {
						newMove = (!m_facingRight ? 1 : -1) * BattleContorller.Instance.RANGE_RUNBACK_RATIO;
					}
				}

				if (m_unitCamp == UnitCamp.PLAYER) {
					var unit = BattleContorller.Instance.MostRightHero;
					if (unit != null) {
						float distance = unit.position.x - transform.position.x;
						if (distance > BattleContorller.Instance.SPEEDUP_RANGE) {
							m_maxSpeed = m_unit.RunSpeed * ( 1 + (distance - BattleContorller.Instance.SPEEDUP_RANGE)/BattleContorller.Instance.SPEEDUP_DENOMINATOR );
						} else {
							m_maxSpeed = m_unit.RunSpeed;
						}
					}
				}

				if (m_moveEnable && (m_idleWalkBehavior.IsIdleOrWalk) && !m_isAtking && !m_isCasting && !m_isSkilling && !isMoveZ) {
					bool isUnitInAttack = BattleContorller.Instance.IsOtherCampUnitInAttackDistance (this, Mathf.Min( BattleContorller.Instance.ATTACK_CHECK_MAXIMUM_RANGE, Width*0.5f+m_atkCheck.localPosition.x));
					if (!isUnitInAttack && !BattleContorller.Instance.IsOtherUnitInSafeDistance (this)) {
						if (m_unitCamp == UnitCamp.PLAYER) {
							newMove = 1;
						} else {
							newMove = -1;
						}

						float targetZ = m_targetZ;
						float nowLocalZ =  transform.localPosition.z;
						if (targetZ > nowLocalZ+0.1f) {
							newMoveZ = 1 * BattleContorller.Instance.RANGE_RUNBACK_RATIO;
						} else if (targetZ+0.1f < nowLocalZ) {
							newMoveZ = -1 * BattleContorller.Instance.RANGE_RUNBACK_RATIO;
						} else {
							newMoveZ = 0;
						}
					} else {
						newMove = 0;
					}
				} 

				// rpc
				if (newMove != m_move) {
					PhotonView photonView = GetComponent<PhotonView>();
					photonView.RPC("MoveRPC", PhotonTargets.AllBufferedViaServer, newMove);
				} 
				if (newMoveZ != m_move_z) {
					PhotonView photonView2 = GetComponent<PhotonView>();
					photonView2.RPC("MoveZRPC", PhotonTargets.AllBufferedViaServer, newMoveZ);
				}
			}
		}

	}

	/// <summary>
	/// Attacks only when an enemy is within the same range used for movement, then restarts the
	/// cooldown from zero.
	/// </summary>
	void attackWithRangeOrMelee(){
			if (BattleContorller.Instance.m_gameMode != BattleContorller.GameMode.CoopFight || GetComponent<PhotonView>().isMine) {
				if (BattleContorller.Instance.IsOtherCampUnitInAttackDistance (this, Mathf.Min( BattleContorller.Instance.ATTACK_CHECK_MAXIMUM_RANGE, Width*0.5f+m_atkCheck.localPosition.x ))) {
					if (!m_isAtking) {
						ManualAttack ();
						m_atkTimeCounter = 0f;
					}
				}
			}
	}

	private void ManualAttack(){
		if (!m_isAtking ) {
			if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight) {
				PhotonView photonView = GetComponent<PhotonView>();
				// In CoopFight, attack is invoked on all clients through the server instead of
				// locally, which is why attack carries the PunRPC attribute.
				photonView.RPC ("attack", PhotonTargets.AllViaServer);
			} else {
				attack ();
			}
		}
	}

	[PunRPC]
	override public bool attack ()
    {
        return base.attack();
    }

	// new Skill Cast
	public void newSkillCast () {
		// Builds a skill entity that only names the skill function, with empty parameters, and
		// casts it as a one-gem GemConnection trigger. ManualUpdate calls it on m_whenNewSkill.
		HeroSkillDBEntity data = new HeroSkillDBEntity ();
		HeroSkillExcelEntity subData = new HeroSkillExcelEntity ();
		subData.skillFunctionName = "TorrentialWater";
		subData.skillParams = new List<int>();
		data.excelData = subData;

		OSkillInput input = new OSkillInput ();
		input.skillEntity = data;
		input.triggerType = OSkillTriggerType.GemConnection;
		input.triggerGems = 1;

		OSkillController.Instance.startCastSkill(this, input);
	}

	/// <summary>
	/// Pressing the same direction twice stops the movement, and pressing the other direction
	/// clears the first, so at most one flag is true at a time.
	/// </summary>
	public void setMove(bool isRight){
		if (isRight) {
			moveLeft = false;
			if (moveRight == false) {
				moveRight = true;
			} else {
				moveRight = false;
			}
		} else {
			moveRight = false;
			if (moveLeft == false) {
				moveLeft = true;
			} else {
				moveLeft = false;
			}
		}
		
	}
}
