/*
 * Builds a level as a chain of path chunks, each attached to the side the previous chunk exits
 * from. AddChunk is the entry point for each segment: it picks a custom layout or a generated one,
 * decorates the chunk and appends it to chunks. The field previousDirection carries the exit side
 * from one call to the next, so chunks must be added in order, and Initialize must run first to
 * reset it to North.
 */
using UnityEngine;

public class LinearFieldCreator : FieldCreator {
	PathChunk.Direction previousDirection;
	
	public LinearFieldCreator() : base() {
	}
	
	public override void Initialize() {
		base.Initialize();
		previousDirection = PathChunk.Direction.North;
		
		Level.LevelPrepared();
	}
	
	public PathChunk AddChunk(LevelSegment segment, bool mine, float mineMod) {
		// Base density plus the segment modifier, scaled by mineMod, then capped by the configured
		// maximum and by 1.
		float mineDensity = Mathf.Min((segment.mineDensityModifier + GameSettings.l.baseMineDensity) * mineMod, GameSettings.l.maxMineDensity, 1f);
		// Remaps the capped density onto a curve: 1 gives 0.6, 0 gives 0.6 - 0.77² ≈ 0.007, and
		// 0.5 gives 0.6 - 0.385² ≈ 0.452.
		mineDensity = 0.6f-Mathf.Pow(0.77f-0.77f*mineDensity,2f);
		float powerupDensity = segment.powerupDensityModifier * GameSettings.l.basePowerupDensity;
		
		PathChunk newChunk;
		// A non-negative customChunk indexes GameSettings.l.customChunks; a negative value means a
		// generated chunk.
		if (segment.customChunk >= 0) {
			newChunk = ProcessCustomChunk(segment);
		} else {
			newChunk = GeneratedPathChunk(segment);
		}
		
		// Decoration runs only after the chunk's shape is built; start, minefield and end are
		// added in that order.
		newChunk.AddBlockers(segment.blockerDensity, segment.blockerDoodad);
		if (segment.fence) {
			newChunk.AddFences(segment.fences);
		}
		if (segment.isStart) {
			newChunk.AddStart();
		}
		if (mine) {
			newChunk.AddMinefield(mineDensity);
		}
		if (segment.isEnd) {
			newChunk.AddEnd();
		}
		newChunk.SetZombies(segment.zombieDensityModifier, segment.maxZombieDifficulty, segment.instantZombies);
		newChunk.AddPowerups(powerupDensity);
		newChunk.AddSpawners();
		
		// Appended only here, so the next ProcessCustomChunk or GeneratedPathChunk call reads this
		// chunk as the previous one.
		chunks.Add(newChunk);
		return newChunk;
	}
	
	PathChunk ProcessCustomChunk(LevelSegment segment) {
		// Assumes at least one chunk already exists, so a custom chunk cannot be the first.
		PathChunk prevChunk = chunks[chunks.Count-1];
		CustomChunk custom = GameSettings.l.customChunks[segment.customChunk];
		
		// Centres the custom entrance on the middle of the previous exit span; e.g. exit 4..10 and
		// entrance 1..3 give fromCenter 7 and toCenter 2, an offset of 5 along that axis.
		int fromCenter = (prevChunk.GetDirectionMin(previousDirection) + prevChunk.GetDirectionMax(previousDirection)) / 2;
		int toCenter = (custom.entranceMin + custom.entranceMax) / 2;
		
		int xMin = 0;
		int yMin = 0;
		
		if (custom.entranceSide == PathChunk.Direction.South) {
			xMin = fromCenter - toCenter;
			yMin = prevChunk.GetNextAnchor(previousDirection);
		} else if (custom.entranceSide == PathChunk.Direction.West) {
			xMin = prevChunk.GetNextAnchor(previousDirection);
			yMin = fromCenter - toCenter;
		} else if (custom.entranceSide == PathChunk.Direction.North) {
			xMin = fromCenter - toCenter;
			// For North and East entrances the chunk lies below or left of the anchor, so its
			// extent (rows from GetLength(0), columns from GetLength(1)) is subtracted.
			yMin = prevChunk.GetNextAnchor(previousDirection) - custom.data.GetLength(0);
		} else if (custom.entranceSide == PathChunk.Direction.East) {
			xMin = prevChunk.GetNextAnchor(previousDirection) - custom.data.GetLength(1);
			yMin = fromCenter - toCenter;
		}
		
		PathChunk newChunk = (PathChunk) Instantiate(chunkRef);
		newChunk.ProcessCustomChunk(custom, xMin, yMin);
		newChunk.dialogue = custom.dialogue;
		newChunk.awardedItem = custom.awardedItem;
		newChunk.awardedItemAmount = custom.awardedItemAmount;
		
		// The next chunk attaches to the custom chunk's declared exit side.
		previousDirection = custom.exitSide;
		return newChunk;
	}
	
	PathChunk GeneratedPathChunk(LevelSegment segment) {
		PathChunk prevChunk = null;
		if (chunks.Count > 0) {
			prevChunk = chunks[chunks.Count-1];
		}
		
		PathChunk newChunk = (PathChunk) Instantiate(chunkRef);
		PathChunk.Direction direction = PathChunk.Direction.North;
		
		// Any: after a chunk that passed straight through, heading North may turn West, stay North
		// or turn East with equal odds, and a sideways heading returns North or keeps going with
		// even odds; after a turn or with no previous chunk the heading is kept. No branch here
		// picks South.
		if (segment.direction == LevelSegment.Direction.Any) {
			if (prevChunk != null && prevChunk.GetEntrance() == PathChunk.OppositeDirection(previousDirection)) {
				if (previousDirection == PathChunk.Direction.North) {
					int rng = Random.Range(0,3);
					if (rng == 0) {
						direction = PathChunk.Direction.West;
					} else if (rng == 1) {
						direction = PathChunk.Direction.North;
					} else if (rng == 2) {
						direction = PathChunk.Direction.East;
					}
				} else {
					if (Random.Range(0,2) == 0) {
						direction = PathChunk.Direction.North;
					} else {
						direction = previousDirection;
					}
				}
			} else {
				direction = previousDirection;
			}
		} else if (segment.direction == LevelSegment.Direction.Forwards) {
			direction = PathChunk.Direction.North;
		} else if (segment.direction == LevelSegment.Direction.Sideways) {
			if (previousDirection == PathChunk.Direction.North) {
				if (Random.Range(0,2) == 0) {
					direction = PathChunk.Direction.West;
				} else {
					direction = PathChunk.Direction.East;
				}
			} else {
				direction = previousDirection;
			}
		} else if (segment.direction == LevelSegment.Direction.Turn) {
			if (previousDirection == PathChunk.Direction.North) {
				if (Random.Range(0,2) == 0) {
					direction = PathChunk.Direction.West;
				} else {
					direction = PathChunk.Direction.East;
				}
			} else {
				direction = PathChunk.Direction.North;
			}
		} else if (segment.direction == LevelSegment.Direction.Straight) {
			direction = previousDirection;
		} else if (segment.direction == LevelSegment.Direction.Rightwards) {
			// Rightwards from West turns North; any other heading goes East.
			if (previousDirection == PathChunk.Direction.West) {
				direction = PathChunk.Direction.North;
			} else {
				direction = PathChunk.Direction.East;
			}
		} else if (segment.direction == LevelSegment.Direction.Leftwards) {
			if (previousDirection == PathChunk.Direction.East) {
				direction = PathChunk.Direction.North;
			} else {
				direction = PathChunk.Direction.West;
			}
		}
		
		// The new chunk enters on the side facing the previous exit.
		PathChunk.Direction entrance = PathChunk.OppositeDirection(previousDirection);
		// With no previous chunk a start cap is built instead of matching an exit span.
		if (prevChunk == null) {
			newChunk.InitStartcap(entrance, segment.length, segment.width, segment.widthVariance);
		} else {
			newChunk.Init(entrance, prevChunk.GetDirectionMin(previousDirection), prevChunk.GetDirectionMax(previousDirection), prevChunk.GetNextAnchor(previousDirection), segment.length, segment.width, segment.widthVariance);
		}
		// End chunks get no exit anchor.
		if (!segment.isEnd) {
			if (prevChunk == null) {
				newChunk.SetAnchor(direction, 0);
			} else if (direction == PathChunk.OppositeDirection(entrance)) {
				if (direction == PathChunk.Direction.West || direction == PathChunk.Direction.South) {
					newChunk.SetAnchor(direction, newChunk.GetAnchor(entrance) - (segment.length-1));
				} else {
					newChunk.SetAnchor(direction, newChunk.GetAnchor(entrance) + (segment.length-1));
				}
			} else if (entrance == PathChunk.Direction.South && direction == PathChunk.Direction.West) {
				newChunk.SetAnchor(direction, newChunk.xMinS);
				newChunk.yMinW = newChunk.GetAnchor(entrance);
				newChunk.yMaxW = newChunk.yMinW + segment.width;
			} else if (entrance == PathChunk.Direction.South && direction == PathChunk.Direction.East) {
				newChunk.SetAnchor(direction, newChunk.xMaxS);
				newChunk.yMinE = newChunk.GetAnchor(entrance);
				newChunk.yMaxE = newChunk.yMinE + segment.width;
			} else if (entrance == PathChunk.Direction.West && direction == PathChunk.Direction.North) {
				newChunk.SetAnchor(direction, newChunk.yMaxW);
				newChunk.xMinN = newChunk.GetAnchor(entrance);
				newChunk.xMaxN = newChunk.xMinN + segment.width;
			} else if (entrance == PathChunk.Direction.East && direction == PathChunk.Direction.North) {
				newChunk.SetAnchor(direction, newChunk.yMaxE);
				newChunk.xMaxN = newChunk.GetAnchor(entrance);
				newChunk.xMinN = newChunk.xMaxN - segment.width;
			}
		}
		newChunk.Create();
		
		// Stored so the next chunk enters on this exit.
		previousDirection = direction;
		return newChunk;
	}
	
	public int GeneratedLength() {
		// Length is the top edge of the last chunk's bounding rect, truncated to int, so the
		// chunks list must not be empty.
		PathChunk prevChunk = chunks[chunks.Count-1];
		return (int)prevChunk.boundingRect.yMax;
	}
}
