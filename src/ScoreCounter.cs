/*
 * Text counter that rolls its displayed score toward the value given to SetScore, shaking while it
 * counts, and creates two star icons parented to itself.
 */
using UnityEngine;

public class ScoreCounter : SimpleText {

	public SimpleIcon starIconPrefab;
	
	private SimpleIcon starIcon;
	private SimpleIcon starIconEffect;
	
	public int score;
 	private Vector2 targetOffset;
 	private int actualScore;

 	private float lastVisUpdate;
 	
	void Start() {
		targetOffset = offset;
		starIcon = (SimpleIcon) Instantiate(starIconPrefab);
		starIcon.transform.parent = transform;
		starIconEffect = (SimpleIcon) Instantiate(starIconPrefab);
		starIconEffect.transform.parent = transform;
	}
 	
	public void Update () {

		Vector2 direction = targetOffset - offset;

		offset += direction * 0.5f;

		// Every 0.1 s the score climbs by a ninth of the gap, rounded up, so 0 heading to 100
		// steps to 12. A gap of 1 or less, or a negative one, snaps straight to the target.
		if(Time.time > lastVisUpdate + 0.1f) {
			lastVisUpdate = Time.time;
			int remaining =  actualScore - score;
			if (remaining > 1) {
				offset = targetOffset + Random.insideUnitCircle * 5;
				score += Mathf.CeilToInt(remaining / 9.0f);
			}
			else {
				score = actualScore;
			}
		}

		text.text = score.ToString();
		SetGUIText(text, offset);
	}
	public void SetScore(int count) {
		actualScore = count;
	}
}
