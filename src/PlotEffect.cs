using System;
using UnityEngine;

public class PlotEffect : IManagedMesh
{
	const float shadowSkew = -0.3f;
	const float shadowHalfwidth = 0.5f;
	const float shadowHeight = 1.0f;

	private string _name = String.Empty;
	protected bool _meshEnabled = true;
	private int _meshIndex;
	
	public MeshMaster master;
	private TextureAtlas atlas;

	public Vector3 position;
	protected Vector3 positionOffset;
	
	protected Vector2[] uvs;
	protected Color[] colors;
	protected Vector3[] vertices;
	
	public Vector2 scale;
	public Quaternion rotation;
	
	public Quadmesh.Kind alignment;

    public PlotEffect() : this(Level.GetPlotEffectMaster()) {}

	public PlotEffect(MeshMaster in_master) {
		master = in_master;
		
		//Set the atlas if it's on a PlotEffectMaster
		if( master is PlotEffectMaster ) {
			atlas = ((PlotEffectMaster)master).atlas;
		}
		
		if( _name == String.Empty ) {
			_meshEnabled = false;
		}
			
		positionOffset = new Vector3(0, .05f, 0); //In order to prevent z-fighting, even the ground textures sit an infintessimal distance off the plot.
		
		scale = new Vector2(1f, 1f);
		
		colors = new Color[]{new Color(.5f, .5f, .5f, 1), new Color(.5f, .5f, .5f, 1), new Color(.5f, .5f, .5f, 1), new Color(.5f, .5f, .5f, 1)};
		uvs = new Vector2[]{new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1)};
		vertices = new Vector3[]{new Vector3(position.x-shadowHalfwidth, 0, position.z+shadowHalfwidth), new Vector3(position.x+shadowHalfwidth, 0, position.z+shadowHalfwidth), new Vector3(position.x+shadowHalfwidth, 0, position.z-shadowHalfwidth), new Vector3(position.x-shadowHalfwidth, 0, position.z-shadowHalfwidth)};
		
		alignment = Quadmesh.Kind.Tile;
		
		master.AddManagedMesh(this);
	}
	
	public String Name {
		get { return _name; }
		set { 
			_name = value;
			if( _name != String.Empty ) {
				RebuildUVs();
				//note that we don't rebuild the vertices since we can guarentee that they are always equal in size
				
				_meshEnabled = true;
			} else {
				_meshEnabled = false;
			}
		}
	}

	public float X { get { return position.x; } set { position.x = value; } }
	public float Y { get { return position.z; } set { position.z = value; } }
	
	/// <summary>
	/// The index of the plotEffect's master's list of meshIndex.  Used to look up its rotation and coloring data.
	/// </summary>
	/// <value>
	/// The index of this component's mesh in the component's mesh master.
	/// </value>
	public int MeshIndex {
		get { return _meshIndex; } set { _meshIndex = value; }
	}	
	
	public bool MeshEnabled {  get { return _meshEnabled; } }
	
	public void Remove() {
		Plot parentPlot = Level.Field().NearestPlot(position);
		parentPlot.RemoveEffect(this);
		
		master.Remove(_meshIndex);
	}

	
	public virtual void Init() {
		RebuildVertices();
		RebuildUVs();
		
		master.RebuildPiece(_meshIndex);
	}
	
	public virtual void Update() {}
	
	public Vector2[] UVs() {
        return uvs;
	}
	
	protected void RebuildUVs() {
		
		if( _name != String.Empty ) {
			Rect uv = ( atlas != null ) ? atlas.GetUVRect(_name) : new Rect(0, 0, 1, 1);
			
			uvs[0].x = uv.x;
			uvs[0].y = uv.y + uv.height;
			
			uvs[1].x = uv.x + uv.width;
			uvs[1].y = uv.y + uv.height;
			
			uvs[2].x = uv.x + uv.width;
			uvs[2].y = uv.y;
			
			uvs[3].x = uv.x;
			uvs[3].y = uv.y;
		}
	}
	
	public Vector3[] Vertices() {
		return vertices;
	}
	
	//Rebuilds the vertices based on the index and scale
	protected void RebuildVertices() {
		if( _name != String.Empty ) {
			
			//get the size of the sprite in virtual pixels:
			Vector2 spriteSize = ( atlas != null ) ? atlas.GetSize(_name, atlas.atlasTexture) : new Vector2(2, 2);
			spriteSize.x *= scale.x;
			spriteSize.y *= scale.y;
			
			//And calculate vertex offsets based off of their position in the matrix (equation made on graph paper):
			switch( alignment ) {
			
			case Quadmesh.Kind.Tile:
				
				vertices[0] = new Vector3(-spriteSize.x/2, 0, spriteSize.y/2);
				vertices[1] = new Vector3(spriteSize.x/2, 0, spriteSize.y/2);
				vertices[2] = new Vector3(spriteSize.x/2, 0, -spriteSize.y/2);
				vertices[3] = new Vector3(-spriteSize.x/2, 0, -spriteSize.y/2);
			
				break;
			
			case Quadmesh.Kind.BottomAligned:
				
				vertices[0] = new Vector3(-spriteSize.x/2, spriteSize.y, 0f);
				vertices[1] = new Vector3(spriteSize.x/2, spriteSize.y, 0f);
				vertices[2] = new Vector3(spriteSize.x/2, 0, 0f);
				vertices[3] = new Vector3(-spriteSize.x/2, 0, 0.0f);
			
				break;
				
			case Quadmesh.Kind.CenterAligned:
				
				vertices[0] = new Vector3(-spriteSize.x/2, spriteSize.y/2, 0f);
				vertices[1] = new Vector3(spriteSize.x/2, spriteSize.y/2, 0f);
				vertices[2] = new Vector3(spriteSize.x/2, -spriteSize.y/2, 0f);
				vertices[3] = new Vector3(-spriteSize.x/2, -spriteSize.y/2, 0.0f);
			
				break;
				
			case Quadmesh.Kind.Shadow:
			
				vertices[0] = new Vector3(-spriteSize.x*shadowHalfwidth+shadowSkew, spriteSize.y*shadowHeight, 0f);
				vertices[1] = new Vector3(spriteSize.x*shadowHalfwidth+shadowSkew, spriteSize.y*shadowHeight, 0f);
				vertices[2] = new Vector3(spriteSize.x*shadowHalfwidth, 0, 0f);
				vertices[3] = new Vector3(-spriteSize.x*shadowHalfwidth, 0, 0.0f);
				
				break;
			}
			
			//Rotate them by the rotation quaternion
			vertices[0] = rotation*vertices[0];
			vertices[1] = rotation*vertices[1];
			vertices[2] = rotation*vertices[2];
			vertices[3] = rotation*vertices[3];
			
			//Lastly, move them to their proper position:
			vertices[0] += (position + positionOffset);
			vertices[1] += (position + positionOffset);
			vertices[2] += (position + positionOffset);
			vertices[3] += (position + positionOffset);
		}
	}
	
	//Sets all of the colors for the PlotEffect
	public void SetColors(Color c) {
		colors = new Color[]{c, c, c, c};
	}
	
	public Color[] Colors() {
		return colors;
	}
}

public class PlotEffectMaster : MeshMaster {
	public TextureAtlas atlas;

	public void Update()
	{
		for( int i = 0; i < managedMeshes.Count; i++ ) { IManagedMesh plotEffect = managedMeshes[i];
			if( plotEffect != null ) { plotEffect.Update(); }
		}
	}
}
