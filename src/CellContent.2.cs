using UnityEngine;


public abstract class CellContent : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// the cell containing this content
	//--------------------------------------------------------------------------

    internal Cell cell;
	
	// to avoid counting the above candy in a big combo
	protected int ignoreCombo;
	
	//--------------------------------------------------------------------------
	// name unicity
	//--------------------------------------------------------------------------
	
	static int nameIndex = 0;
	
	//-------------------------------------------------------------------------
	// event
	//-------------------------------------------------------------------------
	
	public abstract void OnCandyKilled();
	public abstract bool CanMove();
	public abstract void OnNeighbourKilled(int comboId);
	
	//-------------------------------------------------------------------------
	// score estimation
	//-------------------------------------------------------------------------
	
	public abstract void ClearContent();
	public abstract int GetEstimatedScore();
	public abstract int GetNeighbourEstimatedScore();
	

	public virtual void ManualStart(Cell cell)
	{	
		// The static counter is shared by all content types and never reset, so every name stays
		// unique, e.g. "Jelly (3x5)7".
		name = string.Format("{0} ({1}x{2}){3}", GetType().Name, cell.column, cell.row, nameIndex++);
		
		this.cell = cell;
		
		// enable touch
		gameObject.AddComponent<CellContentTouch>();
	}
	
	public virtual void Kill()
	{	
		// Destroy only takes effect later in the frame, so the cell is emptied first and looks
		// empty right away.
		cell.content = null;
		Destroy(gameObject);
	}
	
	public void IgnoreCombo(int comboId)
	{
		// Only the latest combo id is kept.
		ignoreCombo = comboId;
	}
}
