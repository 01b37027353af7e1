/*
 * Moves and rotates one transform along its local axes at speeds scaled by frame time, with
 * optional per-axis clamping, snap points that stop motion, and move, start and stop sounds. Each
 * move call sets isMoving; LateUpdate treats a frame without a move as a stop, ends the move loop,
 * plays the stop sound once and then clears isMoving. Callers either call moveX through rotateZ
 * every frame with a value from -1 to 1, or use the start and stop methods, which Update replays
 * each frame. A snap sets locked, which blocks all moves until the left mouse button is released.
 * When a noPhysicsCollisionManager exists, each move reports its direction and transform to it.
 */
using UnityEngine;
using UnityEngine.UI;



[RequireComponent (typeof (AudioSource))]
public class machinePart : MonoBehaviour
{
	/// <summary>
	/// Units per second at input 1 (rotateSpeed is degrees per second). Holding Shift multiplies
	/// both, for example 0.05 × 5 = 0.25.
	/// </summary>
	public float moveSpeed = 0.05f;
	public float rotateSpeed = 10f;
	public float shiftSpeedMulti = 5f;
	
	private float speedMulti;

	/// <summary>
	/// Effective speeds for the current frame, recomputed at the top of Update; they are 0 until
	/// the first Update, so earlier move calls travel nothing.
	/// </summary>
	[HideInInspector]
	public float mSpeed;
	[HideInInspector]
	public float rSpeed;

	
	/// <summary>
	/// Local-position bounds, applied only to the axis that the current call moves.
	/// </summary>
	public bool limitPos;
	public Vector3 posMin;
	public Vector3 posMax;

	public bool limitRot;
	public Vector3 rotMin;
	public Vector3 rotMax;

	/// <summary>
	/// Snap points: when a move carries any coordinate across the matching coordinate of any entry,
	/// the part stops there.
	/// </summary>
	public bool snapPos;
	public Vector3[] snapPositions;

	public bool snapRot;
	public Vector3[] snapRotations;

	/// <summary>
	/// Set by a snap and cleared on left mouse release; while it is true every move and rotate call
	/// does nothing.
	/// </summary>
	[HideInInspector]
	public bool locked = false;
	/// <summary>
	/// Record which position axis last snapped and are cleared when that axis moves again; rotation
	/// snaps do not set them.
	/// </summary>
	public bool xLocked = false;
	public bool yLocked = false;
	public bool zLocked = false;

	
	public AudioClip moveSound;
	public AudioClip stopSound;
	public AudioClip startSound;
	bool startSoundPlayed;
	bool stopSoundPlayed;


	/// <summary>
	/// Set to this transform in Start; moves, clamps and snaps act on it, while reset and lerpReset
	/// use transform directly.
	/// </summary>
	[HideInInspector]
	public Transform partToMove;


	/// <summary>
	/// True only inside a frame in which a move happened, because LateUpdate clears it.
	/// </summary>
	[HideInInspector]
	public bool isMoving;

	/// <summary>
	/// Pose seen by the last snap check, used to tell which way a snap coordinate was crossed.
	/// </summary>
	[HideInInspector]
	public Vector3 prevPos;
	[HideInInspector]
	public Quaternion prevRot;

	/// <summary>
	/// Pose captured in Start that reset and lerpReset return to.
	/// </summary>
	[HideInInspector]
	public Vector3 initialPos;
	[HideInInspector]
	public Quaternion initialRot;
	[HideInInspector]
	public Vector3 initialScale;
	
	/// <summary>
	/// While true, Update calls lerpReset every frame until the pose matches the start pose.
	/// </summary>
	bool resetM;



	/// <summary>
	/// Held-move flags set by the start methods and cleared by the stop methods; Update calls the
	/// matching move with toggleMoveSpeed.
	/// </summary>
	[HideInInspector]
	public bool moveXon;
	[HideInInspector]
	public bool moveYon;
	[HideInInspector]
	public bool moveZon;

	[HideInInspector]
	public bool rotateXon;
	[HideInInspector]
	public bool rotateYon;
	[HideInInspector]
	public bool rotateZon;

	/// <summary>
	/// One value shared by all held axes, so the latest start call changes the speed of every axis
	/// that is on.
	/// </summary>
	float toggleMoveSpeed;
	float firstStopSoundVolume;

	noPhysicsCollisionManager physManager;

	/// <summary>
	/// The required AudioSource plays the move loop and the start one-shot; a second source, added
	/// only when stopSound is set, plays the stop sound on its own.
	/// </summary>
	AudioSource audioSource;
	AudioSource stopAudioSource;

	bool usePhys;

	

	#region defaults	
	public virtual void Start ()
	{
		audioSource = GetComponent<AudioSource>();

		// stopAudioSource exists only when stopSound is assigned, and LateUpdate checks stopSound
		// before using it.
		if(stopSound != null)
		{
			stopAudioSource = gameObject.AddComponent<AudioSource>();
		}

		partToMove = transform;



		isMoving = false;
		initialPos = transform.localPosition;
		initialRot = transform.localRotation;
		initialScale = transform.localScale;

		prevPos = initialPos;
		prevRot = initialRot;

		startSoundPlayed = false;

		// usePhys records whether a manager was found at start; it is not looked up again later.
		physManager = noPhysicsCollisionManager.Instance ();

		if (physManager != null) {
			usePhys = true;
		} else {
			usePhys = false;
		}
	}


	
	//update the machine part
	public virtual void Update ()
	{	

		if (Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift)) {
			mSpeed = moveSpeed * shiftSpeedMulti;
			rSpeed = rotateSpeed * shiftSpeedMulti;
		} else {
			mSpeed = moveSpeed;
			rSpeed = rotateSpeed;
		}

		// The reset lerp runs before held moves, so a move in the same frame acts on the lerped
		// pose.
		if(resetM){
			lerpReset();
		}

		// Releasing the left button ends a snap lock and allows the start sound on the next move.
		if (Input.GetMouseButtonUp(0))
		{
			locked = false;
			startSoundPlayed = false;
		}

		if (moveXon) 
		{
			moveX(toggleMoveSpeed);
		}

		if (moveYon) 
		{
			moveY(toggleMoveSpeed);
		}

		if (moveZon) 
		{
			moveZ(toggleMoveSpeed);
		}

		if (rotateXon) 
		{
			rotateX(toggleMoveSpeed);
		}

		if (rotateYon) 
		{
			rotateY(toggleMoveSpeed);
		}

		if (rotateZon) 
		{
			rotateZ(toggleMoveSpeed);
		}
	}


	private void LateUpdate()
	{
		// Runs after every Update, so isMoving reflects all moves made this frame. If none
		// happened while the move loop is playing, the loop stops and the stop sound plays once;
		// stopSoundPlayed is reset when motion resumes.
		if(!isMoving)
		{
			if(moveSound != null && GetComponent<AudioSource>().isPlaying && GetComponent<AudioSource>().clip == moveSound)
			{
				audioSource.Stop();
				//stop sound here
				if(stopSound != null && !stopSoundPlayed)
				{
					GetComponent<AudioSource>().pitch = 1f;
					GetComponent<AudioSource>().loop = false;
					
					stopAudioSource.pitch = 1f;
					stopAudioSource.loop = false;
					stopAudioSource.clip = stopSound;
					stopAudioSource.Play();
					
					stopSoundPlayed = true;
				}
				
			}
		}else
		{
			stopSoundPlayed = false;
		}

		// Cleared every frame, so a part that is not moved again in the next frame counts as
		// stopped.
		isMoving = false;
	}

	/// <summary>
	/// Jumps straight to the start pose, with no sound and no lerp.
	/// </summary>
	public virtual void reset()
	{
		transform.localPosition = initialPos;
		transform.localRotation = initialRot;
		transform.localScale = initialScale;
	}

	/// <summary>
	/// playSound(1, 1) starts the move loop at pitch 1 when moveSound is set; Update then runs
	/// lerpReset until it finishes.
	/// </summary>
	public virtual void resetMotors(){
		playSound(1f, 1f);
		resetM = true;

	}

	/// <summary>
	/// Covers half the remaining distance each frame regardless of frame time: 8 units away becomes
	/// 4, then 2, then 1 and so on. It ends when Unity's approximate == finds position, rotation
	/// and scale equal to the start pose.
	/// </summary>
	public virtual void lerpReset(){
		float smooth = 0.5f;

		transform.localPosition = Vector3.Lerp(transform.localPosition, initialPos, smooth);
		transform.localRotation = Quaternion.Lerp(transform.localRotation, initialRot, smooth);
		transform.localScale = Vector3.Lerp(transform.localScale, initialScale, smooth);

		
		// Marks movement on each step so the move loop keeps playing; the final step clears it,
		// letting LateUpdate play the stop sound.
		isMoving = true;
		
		if(transform.localPosition == initialPos
		&& transform.localScale == initialScale
		&& transform.localRotation == initialRot)
		{
			resetM = false;
			isMoving = false;
		}
	}


	/// <summary>
	/// Pitch is the ratio of the actual speed to the default speed, made positive: input -1 with
	/// Shift gives (-1 × 0.25) / 0.05, so pitch 5. The loop starts only when the source is idle; if
	/// it is busy, only the pitch changes.
	/// </summary>
	private void playSound(float speed, float speedDefault)
	{
		if(moveSound != null && speed != 0f)
		{
			float multi = speed / speedDefault;

			GetComponent<AudioSource>().pitch = Mathf.Abs(multi);

			if(!GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().loop = true;
				GetComponent<AudioSource>().clip = moveSound;
				
				GetComponent<AudioSource>().Play();
				stopSoundPlayed = false;
			}
		}
	}

	/// <summary>
	/// Plays once per mouse press, because startSoundPlayed is reset only on left button release;
	/// PlayOneShot plays over the loop without replacing its clip.
	/// </summary>
	private void playStartSound()
	{
		if(startSound != null && isMoving && !startSoundPlayed)
		{
			GetComponent<AudioSource>().pitch = 1f;
			GetComponent<AudioSource>().loop = false;
			GetComponent<AudioSource>().PlayOneShot(startSound, 1);
			startSoundPlayed = true;
		}
	}


	//move the part in the x direction with a float value from -1 to 1
	public virtual void moveX (float speed)
	{
		if(!locked)
		{	
			if(speed != 0f)
			{
				
				xLocked = false;



				//move the part the specified amount 
				float dist = Time.deltaTime * speed * mSpeed;
				partToMove.Translate (dist, 0f, 0f);

				if (usePhys) {
					// Reports the raw input direction, not the distance, and marks the move as a
					// translation.
					physManager.lastDir = new Vector3 (speed, 0f, 0f);
					physManager.lastMoved = transform;
					physManager.rotation = false;
				}


				isMoving = true;
				
				if(limitPos)
				{
					Vector3 clampPos = partToMove.localPosition;

					// Reaching or passing either bound counts as stopped, so no move sound plays
					// at the limit; the clamp then puts the part back inside the bounds.
					if(clampPos.x >= posMax.x || clampPos.x <= posMin.x)
					{
						isMoving = false;
					}

					partToMove.localPosition = new Vector3(Mathf.Clamp(clampPos.x, posMin.x, posMax.x), clampPos.y, clampPos.z);
				}

				if (isMoving) {
					playSound(speed * mSpeed, moveSpeed);
				}

				// Called even when clamped; playStartSound itself needs isMoving to be true.
				playStartSound ();

				// The snap check runs last, so it compares the clamped position with prevPos.
				lockCheckPos();
			}
			
		}

	}

	//move the part in the y direction with a float value from -1 to 1
	public virtual void moveY (float speed)
	{
		// Same steps as moveX on the local y axis, and only y is clamped.
		if(!locked)
		{
			if(speed != 0f)
			{
				
				yLocked = false;

				//move the part the specified amount 
				float dist = Time.deltaTime * speed * mSpeed;
				partToMove.Translate (0f, dist, 0f);
				
				if (usePhys) {
					physManager.lastDir = new Vector3 (0f, speed, 0f);
					physManager.lastMoved = transform;
					physManager.rotation = false;
				}

				isMoving = true;

				if(limitPos)
				{
					Vector3 clampPos = partToMove.localPosition;

					if(clampPos.y >= posMax.y || clampPos.y <= posMin.y)
					{
						isMoving = false;
					}

					partToMove.localPosition = new Vector3(clampPos.x, Mathf.Clamp(clampPos.y, posMin.y, posMax.y), clampPos.z);
				}

				if(isMoving)
				{
					playSound (speed * mSpeed, moveSpeed);
				}

				

				playStartSound ();

				lockCheckPos();
			}
			
		}	
	}

	//move the part in the z direction with a float value from -1 to 1
	public virtual void moveZ (float speed)
	{
		// Same steps as moveX on the local z axis, and only z is clamped.
		if(!locked)
		{
			if(speed != 0f)
			{
				
				zLocked = false;

				//move the part the specified amount 
				float dist = Time.deltaTime * speed * mSpeed;
				partToMove.Translate (0f, 0f, dist);

				if (usePhys) {
					physManager.lastDir = new Vector3 (0f, 0f, speed);
					physManager.lastMoved = transform;
					physManager.rotation = false;
				}

				isMoving = true;

				if(limitPos)
				{
					Vector3 clampPos = partToMove.localPosition;

					if(clampPos.z >= posMax.z || clampPos.z <= posMin.z)
					{
						isMoving = false;
					}

					partToMove.localPosition = new Vector3(clampPos.x, clampPos.y, Mathf.Clamp(clampPos.z, posMin.z, posMax.z));
				}

				if(isMoving)
				{
					playSound (speed * mSpeed, moveSpeed);
				}

				

				playStartSound ();

				lockCheckPos();
			}
			
		}
	}




	//rotate the part in the x direction with a float value from -1 to 1
	public virtual void rotateX (float speed)
	{
		// The lock and zero checks are combined here, with the same effect as in the other moves.
		if(!locked && speed != 0f)
		{

			//rotate the part the specified amount
			float dist = Time.deltaTime * speed * rSpeed;
			partToMove.Rotate (dist, 0f, 0f);

			if (usePhys) {
				physManager.lastDir = new Vector3 (speed, 0f, 0f);
				physManager.lastMoved = transform;
				physManager.rotation = true;
			}

			isMoving = true;
			
			
			if(limitRot)
			{
				// eulerAngles returns angles from 0 to 360, so -10 degrees reads as 350; a true
				// isClamped from limitRotation.clampRotation counts as stopped, as at a position
				// limit.
				Vector3 clampRot = partToMove.localRotation.eulerAngles;
				bool isClamped;

				float newClampX = limitRotation.clampRotation(clampRot.x, rotMin.x, rotMax.x, out isClamped);

				if(isClamped)
				{
					isMoving = false;
				}

				partToMove.localRotation = Quaternion.Euler(newClampX, clampRot.y, clampRot.z);
			}

			if (isMoving) {
				playSound(speed * rSpeed, rotateSpeed);
			}

			playStartSound ();

			lockCheckRot();
		}
		
	}
	
	//rotate the part in the y direction with a float value from -1 to 1
	public virtual void rotateY (float speed)
	{
		// Same steps as rotateX about the local y axis.
		if(!locked)
		{
			if(speed != 0f)
			{
				
				//rotate the part the specified amount
				float dist = Time.deltaTime * speed * rSpeed;
				partToMove.Rotate (0f, dist, 0f);

				if (usePhys) {
					physManager.lastDir = new Vector3 (0f, speed, 0f);
					physManager.lastMoved = transform;
					physManager.rotation = true;
				}

				isMoving = true;
				
				if(limitRot)
				{
					Vector3 clampRot = partToMove.localRotation.eulerAngles;
					bool isClamped;

					float newClampY = limitRotation.clampRotation(clampRot.y, rotMin.y, rotMax.y, out isClamped);
					
					if(isClamped)
					{
						isMoving = false;
					}

					partToMove.localRotation = Quaternion.Euler(clampRot.x, newClampY, clampRot.z);
				}

				if(isMoving)
				{
					playSound(speed * rSpeed, rotateSpeed);
				}

				playStartSound ();

				lockCheckRot();
			}
		}
	}
	
	//rotate the part in the z direction with a float value from -1 to 1
	public virtual void rotateZ (float speed)
	{
		// Same steps as rotateX about the local z axis.
		if(!locked)
		{
			if(speed != 0f)
			{
				
				//rotate the part the specified amount
				float dist = Time.deltaTime * speed * rSpeed;
				partToMove.Rotate (0f, 0f, dist);

				if (usePhys) {
					physManager.lastDir = new Vector3 (0f, 0f, speed);
					physManager.lastMoved = transform;
					physManager.rotation = true;
				}

				isMoving = true;

				if(limitRot)
				{
					Vector3 clampRot = partToMove.localRotation.eulerAngles;
					bool isClamped;

					float newClampZ = limitRotation.clampRotation(clampRot.z, rotMin.z, rotMax.z, out isClamped);
					
					if(isClamped)
					{
						isMoving = false;
					}

					partToMove.localRotation = Quaternion.Euler(clampRot.x, clampRot.y, newClampZ);
				}

				if(isMoving)
				{
					playSound(speed * rSpeed, rotateSpeed);
				}

				playStartSound ();

				lockCheckRot();
			}	
			
		}

	}

	/// <summary>
	/// Update then calls moveX with this speed every frame until stopMoveX.
	/// </summary>
	public void startMoveX (float speed)
	{
		toggleMoveSpeed = speed;

		moveXon = true;
	}

	public virtual void stopMoveX ()
	{
		moveXon = false;
	}

	public void startMoveY (float speed)
	{
		toggleMoveSpeed = speed;

		moveYon = true;
	}
	
	public virtual void stopMoveY ()
	{
		moveYon = false;
	}

	public void startMoveZ (float speed)
	{
		toggleMoveSpeed = speed;

		moveZon = true;
	}
	
	public virtual void stopMoveZ ()
	{
		moveZon = false;
	}

	public void startRotateX (float speed)
	{
		toggleMoveSpeed = speed;

		rotateXon = true;
	}
	
	public virtual void stopRotateX ()
	{
		rotateXon = false;
	}

	public void startRotateY (float speed)
	{
		toggleMoveSpeed = speed;

		rotateYon = true;
	}
	
	public virtual void stopRotateY ()
	{
		rotateYon = false;
	}

	public void startRotateZ (float speed)
	{
		toggleMoveSpeed = speed;

		rotateZon = true;
	}
	
	public virtual void stopRotateZ ()
	{
		rotateZon = false;
	}

	/// <summary>
	/// For every snap point and every axis, stops the part when this frame's move took the
	/// coordinate strictly across the snap value in either direction. For example prevPos.x 0.9,
	/// now 1.1, snap x 1.0: 1.1 &gt; 1.0 and 0.9 &lt; 1.0, so x becomes 1.0 and locked and xLocked
	/// are set. Landing exactly on the value does not count.
	/// </summary>
	public virtual void lockCheckPos ()
	{
		if (snapPos && snapPositions != null) {
			foreach (Vector3 lockPosition in snapPositions) {
				Vector3 currentPos = partToMove.localPosition;

				// lessThan stays true when the coordinate did not decrease, which selects the
				// upward crossing test.
				bool lessThan = true;
				bool greaterThan = false;

				if (currentPos.x < prevPos.x) {
					lessThan = false;
				}

				if (lessThan) {
					greaterThan = currentPos.x > lockPosition.x && prevPos.x < lockPosition.x;
				}else {
					greaterThan = currentPos.x < lockPosition.x && prevPos.x > lockPosition.x;
				}


				if (greaterThan) {
					locked = true;
					xLocked = true;
					isMoving = false;

					partToMove.localPosition = new Vector3 (lockPosition.x, currentPos.y, currentPos.z);
				}

				lessThan = true;
				if (currentPos.y < prevPos.y) {
					lessThan = false;
				}

				if (lessThan) {
					greaterThan = currentPos.y > lockPosition.y && prevPos.y < lockPosition.y;
				}else {
					greaterThan = currentPos.y < lockPosition.y && prevPos.y > lockPosition.y;
				}

				if (greaterThan) {
					locked = true;
					yLocked = true;
					isMoving = false;

					partToMove.localPosition = new Vector3 (currentPos.x, lockPosition.y, currentPos.z);
				}
			
				lessThan = true;
				if (currentPos.z < prevPos.z) {
					lessThan = false;
				}

				if (lessThan) {
					greaterThan = currentPos.z > lockPosition.z && prevPos.z < lockPosition.z;
				}else {
					greaterThan = currentPos.z < lockPosition.z && prevPos.z > lockPosition.z;
				}

				if (greaterThan) {
					locked = true;
					zLocked = true;
					isMoving = false;

					partToMove.localPosition = new Vector3 (currentPos.x, currentPos.y, lockPosition.z);
				}
			}
		} 

		// Updated even when snapping is off, so prevPos always holds the position after the last
		// move.
		prevPos = partToMove.localPosition;
	}

	/// <summary>
	/// Uses the same crossing test on rotation, with limitRotation.isRotLess and isRotGreater in
	/// place of &lt; and &gt;. Each snap entry first goes through Quaternion.Euler so it is
	/// compared in its 0 to 360 form, for example -90 becomes 270. Rotation snaps set only locked,
	/// not the axis flags.
	/// </summary>
	public virtual void lockCheckRot()
	{
		if (snapRot) {
			foreach (Vector3 lockRot in snapRotations) {
				Vector3 currentRot = partToMove.localRotation.eulerAngles;
				Vector3 prevEuler = prevRot.eulerAngles;

				bool lessThan = true;
				bool greaterThan = false;

				Quaternion rot = Quaternion.Euler(lockRot);
				float rotCompare = rot.eulerAngles.x;

				if(limitRotation.isRotLess(currentRot.x, prevEuler.x)){
					lessThan = false;
				}

				if(lessThan){
					greaterThan = limitRotation.isRotGreater(currentRot.x, rotCompare) && limitRotation.isRotLess(prevEuler.x, rotCompare);
				}else{
					greaterThan = limitRotation.isRotLess(currentRot.x, rotCompare) && limitRotation.isRotGreater(prevEuler.x, rotCompare);
				}

				if(greaterThan){
					locked = true;
					isMoving = false;

					partToMove.localRotation = Quaternion.Euler(rotCompare, currentRot.y, currentRot.z);
				}

				rotCompare = rot.eulerAngles.y;

				lessThan = true;
				if(limitRotation.isRotLess(currentRot.y, prevEuler.y)){
					lessThan = false;
				}

				if(lessThan){
					greaterThan = limitRotation.isRotGreater(currentRot.y, rotCompare) && limitRotation.isRotLess(prevEuler.y, rotCompare);
				}else{
					greaterThan = limitRotation.isRotLess(currentRot.y, rotCompare) && limitRotation.isRotGreater(prevEuler.y, rotCompare);
				}

				if(greaterThan){
					locked = true;
					isMoving = false;
					
					partToMove.localRotation = Quaternion.Euler(currentRot.x, rotCompare, currentRot.z);
				}

				rotCompare = rot.eulerAngles.z;

				lessThan = true;
				if(limitRotation.isRotLess(currentRot.z, prevEuler.z)){
					lessThan = false;
				}

				if(lessThan){
					greaterThan = limitRotation.isRotGreater(currentRot.z, rotCompare) && limitRotation.isRotLess(prevEuler.z, rotCompare);
				}else{
					greaterThan = limitRotation.isRotLess(currentRot.z, rotCompare) && limitRotation.isRotGreater(prevEuler.z, rotCompare);
				}

				if(greaterThan){
					locked = true;
					isMoving = false;
					
					partToMove.localRotation = Quaternion.Euler(currentRot.x, currentRot.y, rotCompare);
				}

			}

			// prevRot changes only while snapRot is on.
			prevRot = partToMove.localRotation;
		}
	}
	#endregion
}
