/*
 * Runs a looping carousel of sprites spaced evenly along x, where the sprite at x 0 is the
 * selected one and is drawn larger. Each Pressed method shifts the selection one to three places
 * forward or back, stores the new index, and starts MoveSprites. MoveSprites brings in the
 * matching panel, then steps every sprite along, wrapping those that run off one end to the other.
 * On the last step each sprite snaps to its nearest slot and final scale. Buttons stay locked for
 * the whole run.
 */
using UnityEngine;
using System.Collections;

public class MenuSpriteControl : MonoBehaviour
{
	public UIPanelManager panelManager;
	public GameObject[] sprites;
	
	public int numberOfAnimationSteps = 15;
	public float centralSpriteScale = 1.5f;

	int animationStep;
	float spaceBetweenSprites;
	float spriteTreshold;
	bool buttonsEnabled = true;
	
	internal int currentSprite;
	internal int totalSprites;
	int spritesToMove;
	int moveDirection;
	bool canMoveSprites;

	void Start ()
	{
		totalSprites = sprites.Length;

		// Spacing is taken from the first two sprites, so at least two are required; the snap
		// threshold is a third of that spacing.
		spaceBetweenSprites = sprites[1].transform.localPosition.x - sprites[0].transform.localPosition.x;
		spriteTreshold = spaceBetweenSprites / 3;
		animationStep = numberOfAnimationSteps;
		// Each case resets the index to 0 because the Pressed methods move relative to it. With
		// seven sprites the saved index is reached by the shorter turn, e.g. 4 uses PressedBack2
		// and 0 - 3 + 7 = 4.
		currentSprite = PlayerPrefs.GetInt("ChosenPlayerCar");
		if (currentSprite != 0)
		{
			switch(currentSprite)
			{
			case 1:
				currentSprite = 0;
				PressedForward0();
				break;
			case 2:
				currentSprite = 0;
				PressedForward1();
				break;
			case 3:
				currentSprite = 0;
				PressedForward2();
				break;
			case 4:
				currentSprite = 0;
				PressedBack2();
				break;
			case 5:
				currentSprite = 0;
				PressedBack1();
				break;
			case 6:
				currentSprite = 0;
				PressedBack0();
				break;
			}
		}
	}

	public void PressedForward0 ()
	{
		if (buttonsEnabled == false) return;
		spritesToMove = 1;
		// Going forward moves the sprites left (direction -1), and the index wraps by the count,
		// e.g. 6 + 1 with seven sprites gives 0.
		currentSprite = (currentSprite + spritesToMove) % totalSprites;
		moveDirection = -1;
		canMoveSprites = true;
		StartCoroutine(MoveSprites());
	}

	public void PressedForward1 ()
	{
		if (buttonsEnabled == false)  return;
		spritesToMove = 2;
		currentSprite = (currentSprite + spritesToMove) % totalSprites;
		moveDirection = -1;		
		canMoveSprites = true;
		StartCoroutine(MoveSprites());
	}

	public void PressedForward2 ()
	{
		if (buttonsEnabled == false)  return;
		spritesToMove = 3;
		currentSprite = (currentSprite + spritesToMove) % totalSprites;
		moveDirection = -1;
		canMoveSprites = true;
		StartCoroutine(MoveSprites());
	}

	public void PressedBack0 ()
	{
		if (buttonsEnabled == false) return;
		spritesToMove = 1;
		// The count is added once when the index drops below zero, e.g. 1 - 2 + 7 = 6 with seven
		// sprites.
		currentSprite = currentSprite - spritesToMove;
		if (currentSprite < 0)
		{
			currentSprite = totalSprites + currentSprite;
		}
		currentSprite = currentSprite % totalSprites;
		moveDirection = 1;
		canMoveSprites = true;
		StartCoroutine(MoveSprites());
	}

	public void PressedBack1 ()
	{
		if (buttonsEnabled == false) return;
		Debug.Log(currentSprite * 10);
		spritesToMove = 2;
		currentSprite = currentSprite - spritesToMove;
		if (currentSprite < 0)
		{
			currentSprite = totalSprites + currentSprite;
		}
		currentSprite = currentSprite % totalSprites;
		moveDirection = 1;
		canMoveSprites = true;
		StartCoroutine(MoveSprites());
	}

	public void PressedBack2 ()
	{
		if (buttonsEnabled == false) return;
		spritesToMove = 3;
		Debug.Log(currentSprite);
		currentSprite = currentSprite - spritesToMove;
		if (currentSprite < 0)
		{
			currentSprite = totalSprites + currentSprite;
		}
		currentSprite = currentSprite % totalSprites;
		Debug.Log(currentSprite);
		moveDirection = 1;
		canMoveSprites = true;
		StartCoroutine(MoveSprites());
	}

	/// <summary>
	/// Moves a sprite one step's share of the whole move, spritesToMove * spacing / steps. Within
	/// one spacing of the centre, its scale grows on the side it is moving toward and shrinks on
	/// the side it is leaving.
	/// </summary>
	void MoveEachSprite (Transform sprite)
	{
		// wrap is half the count rounded up, e.g. 4 for seven sprites. A sprite reaching wrap
		// spacings on the leading side jumps to wrap - 1 spacings on the trailing side.
		int wrap = totalSprites / 2 + totalSprites % 2;
		float scale = sprite.localScale.x;
		float scaleStep = (centralSpriteScale - 1) / (numberOfAnimationSteps) * spritesToMove;
		float newPosition = sprite.localPosition.x;
		float positionStep = (moveDirection * (spaceBetweenSprites / (numberOfAnimationSteps))) * spritesToMove;
		newPosition = sprite.localPosition.x + positionStep;
		if (moveDirection > 0)
		{
			if (newPosition >= spaceBetweenSprites * wrap * moveDirection)
			{
				newPosition = -spaceBetweenSprites * (wrap - 1);
			}
			if (-spaceBetweenSprites < newPosition && newPosition < 0)
			{
				scale += scaleStep;
			}
			else if (spaceBetweenSprites > newPosition && newPosition > 0)
			{
				scale -= scaleStep;
			}
		}
		else
		{
			if (newPosition <= spaceBetweenSprites * wrap * moveDirection)
			{
				newPosition = spaceBetweenSprites * (wrap - 1);
			}
			if (-spaceBetweenSprites < newPosition && newPosition < 0)
			{
				scale -= scaleStep;
			}
			else if (spaceBetweenSprites > newPosition && newPosition > 0)
			{
				scale += scaleStep;
			}
		}
		sprite.localPosition = new Vector3(newPosition, sprite.localPosition.y, sprite.localPosition.z);
		sprite.localScale = new Vector3(scale, scale, scale);
	}

	/// <summary>
	/// Snaps a sprite to the slot within a third of a spacing, either 0 or i spacings to one side.
	/// A slot beyond half the count maps to the far end of the other side, e.g. -4 spacings with
	/// seven sprites becomes +3.
	/// </summary>
	void FixSpriteLocation (Transform sprite, float scale)
	{
		float newPosition = sprite.localPosition.x;
		if (-spriteTreshold <= newPosition && newPosition <= spriteTreshold)
		{
			newPosition = 0;
		}
		else
		{
			for (int i = 1; i <= totalSprites; ++i)
			{
				if (newPosition < 0)
				{
					if (-spaceBetweenSprites * i - spriteTreshold <= newPosition && newPosition <= -spaceBetweenSprites * i + spriteTreshold)
					{
						newPosition = -spaceBetweenSprites * i;
						if (i > totalSprites / 2)
						{
							newPosition = spaceBetweenSprites * (totalSprites / 2);
						}
					}
				}	
				else
				{
					if (spaceBetweenSprites * i - spriteTreshold <= newPosition && newPosition <= spaceBetweenSprites * i + spriteTreshold)
					{
						newPosition = spaceBetweenSprites * i;
						if (i > totalSprites / 2)
						{
							newPosition = -spaceBetweenSprites * (totalSprites / 2);
						}
					}
				}
			}
		}
		sprite.localPosition = new Vector3(newPosition, sprite.localPosition.y, sprite.localPosition.z);
		sprite.localScale = new Vector3(scale, scale, scale);
		buttonsEnabled = true;
	}


	/// <summary>
	/// The first pass after a press is flagged by canMoveSprites. It brings in the panel for the
	/// new index (Backwards when sprites move right) and resets the step to 0. Every pass then
	/// advances all sprites one step and restarts itself until the last step, which snaps each
	/// sprite and gives the selected one centralSpriteScale.
	/// </summary>
	IEnumerator MoveSprites ()
	{
		yield return new WaitForSeconds(0);

		if (canMoveSprites)
		{
			if (moveDirection > 0)
			{
				panelManager.BringIn(currentSprite, UIPanelManager.MENU_DIRECTION.Backwards);
			}
			else
			{
				panelManager.BringIn(currentSprite, UIPanelManager.MENU_DIRECTION.Forwards);
			}
			buttonsEnabled = false;
			canMoveSprites = false;
			animationStep = 0;
		}

		if (animationStep < numberOfAnimationSteps)
		{
			animationStep ++;
			for (int i = 0; i < totalSprites; ++i)
			{
				MoveEachSprite(sprites[i].transform);
				if (animationStep == numberOfAnimationSteps)
				{
					float scale = 1;									
					if (i == currentSprite)
					{
						scale = centralSpriteScale;
					}
					FixSpriteLocation(sprites[i].transform, scale);
				}
			}
			StartCoroutine(MoveSprites());
		}
	}
}
