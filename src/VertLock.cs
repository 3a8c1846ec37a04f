/*
 * Keeps one index per group of coincident vertices of a ProBuilder mesh, each with a stored
 * position and a lock flag. GetVerts builds the index and position lists and clears all locks;
 * BuildLockList resizes the locks to match; UpdateVertPositions refreshes positions from the mesh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ProBuilder;
public class VertLock : MonoBehaviour {
	[SerializeField] ProBuilderMesh mesh;
	[SerializeField] bool[] lockList;
	[SerializeField] List<int> vertIndices;
	[SerializeField] List<Vector3> vertLocation;
	bool showButtons=true;

	/// <summary>
	/// These properties return the stored list and array objects themselves, so edits by callers
	/// change this component's data.
	/// </summary>
	public List<Vector3> LockLocations{
		get{
			return this.vertLocation;
		}
	}

	public List<int> Indices{get{
		return this.vertIndices;
	}}

	public ProBuilderMesh Mesh{
		get{
			return this.mesh;
		}
	}
	public bool[] GetLocks{
		get{
			return this.lockList;
		}
	}
	public void SetLocks(bool[] locks){
		lockList=locks;
	}
	public void GetVerts(){
		List<int> toIgnore= new List<int>();//index of vertices to ignore
		Vertex[] vertices = mesh.GetVertices();//all Vertex attributes
		
		List<int> uniqueIndices= new List<int>();
		// Example: vertices 0 and 3 coincide and 1 stands alone; v=0 is added and puts 0 and 3
		// into toIgnore, 1 is absent so it is added, 3 is found and skipped, giving [0,1].
		for(int v=0; v<vertices.Length; v++){

				List<int> temp = new List<int>();
				temp.Add(v);	
				
				List<int> dups= mesh.GetCoincidentVertices(temp); 
				
				
				bool isCovered=false;
				bool flagAdded=false;
				if(v==0){
					uniqueIndices.Add(v);
					flagAdded=true;
				}else{
					for(int ig=0; ig<toIgnore.Count;ig++){
						if(toIgnore[ig]==v){
							isCovered=true;
							break;
						}
					}
				}
				// Marking every coincident index makes later members of the group skip.
				for(int dupi=0; dupi<dups.Count;dupi++){
					toIgnore.Add(dups[dupi]);
				}
				if(!isCovered && !flagAdded){
					uniqueIndices.Add(v);
					flagAdded=true;
				}
		}

		// A fresh array resets every lock to false.
		lockList=new bool[uniqueIndices.Count];
		this.vertIndices=uniqueIndices;

		this.vertLocation=new List<Vector3>();
		for(int first=0;first<uniqueIndices.Count;first++){
			vertLocation.Add(Vector3.zero);
		}
		// vertLocation[i] holds the position of mesh vertex vertIndices[i].
		for(int ulock=0; ulock<uniqueIndices.Count; ulock++){
			vertLocation[ulock]=vertices[uniqueIndices[ulock]].position;
		}
	}

	/// <summary>
	/// index counts into the unique list, not mesh vertex indices, and the whole position is
	/// replaced.
	/// </summary>
	public void SetVertHeight(int index, Vector3 newPos){
		
		vertLocation[index]=newPos;
	}

	public void ShowHideButtons(){
		showButtons=!showButtons;
	}

	public bool ButtonsOn{get{
		return showButtons;
	}}


	public void BuildLockList(){
		if(vertIndices==null){
			return;
		}
		if(lockList==null){
			lockList=new bool[vertIndices.Count];
		}else{
			// Resizing keeps flags at indices both arrays share and leaves new entries false.
			if(lockList.Length!=vertIndices.Count){
				bool[] oldlist= lockList;
				lockList=new bool[vertIndices.Count];
				//migrate the data of existing indices to the new array
				for(int i=0; i<oldlist.Length && i<lockList.Length; i++){
					//transfer oldlist
					if(oldlist[i]==true){
						lockList[i]=true;
					}else{
						lockList[i]=false;
					}
				} 
			}else{
				Debug.Log ("Woo, no need to rebuild!");
			}
		}
	}

	public bool Locked(int index){
		// Indices past the end read as unlocked.
		return ((lockList.Length>index) && lockList[index]==true);
	}
	public void LockUnlockAll(bool b){
		if(lockList!=null && lockList.Length>0){
			for(int i=0; i<lockList.Length; i++){
				lockList[i]=b;
			}
		}
	}

	//build lock list first
	public void UpdateVertPositions(){
		// Positions refresh only when the lock count matches the stored position count, so locks
		// must be sized to the current vertex list first.
		if(vertIndices!=null && lockList!=null && vertIndices.Count>0 && lockList.Length==vertLocation.Count){
			Vertex[] vertices = mesh.GetVertices();//all Vertex attributes
			for(int vert=0; vert<vertIndices.Count;vert++){
				vertLocation[vert]=vertices[vertIndices[vert]].position;
			}
		}
	}
}
