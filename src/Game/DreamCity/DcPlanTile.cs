using Zensator;
using UnityEngine;

namespace Zensator.Game.DreamCity
{

    // Token: 0x02000113 RID: 275
    public class DcPlanTile : DcBaseObject
    {
        // Token: 0x0400090C RID: 2316
        private DcPlanTileGroup _group;

        // Token: 0x0400090D RID: 2317
        private DcFieldTile _assigendTileAsset;

        // Token: 0x0400090E RID: 2318
        private DcPlanTile _mainBuildingTile;

        // Token: 0x0400090F RID: 2319
        private ePlanTileState _state;

        // Token: 0x04000910 RID: 2320
        private float _constructionProgress;

        // Token: 0x1700021A RID: 538
        // (get) Token: 0x06000D33 RID: 3379 RVA: 0x00003948 File Offset: 0x00001B48
        // (set) Token: 0x06000D34 RID: 3380 RVA: 0x00002EF6 File Offset: 0x000010F6
        public Vector2Int TilePosition
        {
            get
            {
                // Derived from the local position, so the tile position is relative to the
                // parent's transform.
                return DcBase.ToTilePosition(base.transform.localPosition);
            }
            set
            {
                base.transform.localPosition = DcBase.ToWorldPosition(value, 0f);
            }
        }

        // Token: 0x1700021B RID: 539
        // (get) Token: 0x06000D35 RID: 3381 RVA: 0x0000395C File Offset: 0x00001B5C
        // (set) Token: 0x06000D36 RID: 3382 RVA: 0x00002F03 File Offset: 0x00001103
        public DcPlanTileGroup Group
        {
            get
            {
                return this._group;
            }
            set
            {
                this._group = value;
            }
        }

        // Token: 0x1700021C RID: 540
        // (get) Token: 0x06000D37 RID: 3383 RVA: 0x00003970 File Offset: 0x00001B70
        public DcFieldTileLayer FieldTileLayer
        {
            get
            {
                // Group must be assigned before this or TileLayer is read, or these throw.
                return Group.FieldTileLayer;
            }
        }

        // Token: 0x1700021D RID: 541
        // (get) Token: 0x06000D38 RID: 3384 RVA: 0x0000398C File Offset: 0x00001B8C
        public eTileLayer TileLayer
        {
            get
            {
                return Group.TileLayer;
            }
        }

        // Token: 0x1700021E RID: 542
        // (get) Token: 0x06000D39 RID: 3385 RVA: 0x000039A8 File Offset: 0x00001BA8
        // (set) Token: 0x06000D3A RID: 3386 RVA: 0x00002F0C File Offset: 0x0000110C
        public ePlanTileState State
        {
            get
            {
                return this._state;
            }
            set
            {
                this._state = value;
            }
        }// Token: 0x1700021F RID: 543
        // (get) Token: 0x06000D3B RID: 3387 RVA: 0x000039BC File Offset: 0x00001BBC
        // (set) Token: 0x06000D3C RID: 3388 RVA: 0x00002F15 File Offset: 0x00001115
        public DcPlanTile MainBuildingTile
        {
            get
            {
                return this._mainBuildingTile;
            }
            set
            {
                this._mainBuildingTile = value;
            }
        }

        // Token: 0x17000220 RID: 544
        // (get) Token: 0x06000D3D RID: 3389 RVA: 0x000039D0 File Offset: 0x00001BD0
        public bool IsMainBuildingTile
        {
            get
            {
                // A tile is the main one only when it references itself. A null MainBuildingTile
                // means not main.
                return this._mainBuildingTile == this;
            }
        }

        // Token: 0x17000221 RID: 545
        // (get) Token: 0x06000D3E RID: 3390 RVA: 0x000039E8 File Offset: 0x00001BE8
        // (set) Token: 0x06000D3F RID: 3391 RVA: 0x00002F1E File Offset: 0x0000111E
        public DcFieldTile AssigendTileAsset
        {
            get
            {
                return this._assigendTileAsset;
            }
            // A non-null asset moves the state to TileAssiged. Assigning null leaves the state as
            // it was.
            set
            {
                this._assigendTileAsset = value;
                if (this._assigendTileAsset != null)
                {
                    this.State = ePlanTileState.TileAssiged;
                }
            }
        }

        // Token: 0x06000D40 RID: 3392 RVA: 0x000039FC File Offset: 0x00001BFC
        public bool ConstructTile(float progress, bool netSend)
        {
            // Non-main tiles forward to their main tile, so a multi-tile building accumulates
            // progress in one place. MainBuildingTile must be set, or this throws.
            if (!this.IsMainBuildingTile)
            {
                return this._mainBuildingTile.ConstructTile(progress, netSend);
            }
            if (this._state == ePlanTileState.Complete)
            {
                return true;
            }
            // The first progress call after assignment starts building. Any other state that is
            // not Building returns false without adding progress.
            if (this._state == ePlanTileState.TileAssiged)
            {
                this.ChangePlanTileState(ePlanTileState.Building);
            }
            if (this._state != ePlanTileState.Building)
            {
                return false;
            }
            if (null == this._assigendTileAsset)
            {
                return false;
            }
            // Calls accumulate. For example, four calls of 0.25 reach 1 and finish.
            this._constructionProgress += progress;
            if (this._constructionProgress >= 1f)
            {
                // When sending, the tile is not finished here: only the request goes out.
                // Completion arrives later through ConstructTileComplete. When this is not a net
                // client nothing is sent, and progress stays at 1 or above.
                if (netSend)
                {
                    if (JEngineBase.IsNetClient)
                    {
                        DcNetClient.ConstructTile(this.TileLayer, this.TilePosition, this._assigendTileAsset.TileAssetId);
                    }
                }
                else
                {
                    // The order matters. The field tile is placed first, then the state is marked
                    // Complete, and only then is the tile taken out of its group.
                    this.FieldTileLayer.AddTile(this._assigendTileAsset, this.Position, 0f);
                    this.ChangePlanTileState(ePlanTileState.Complete);
                    this.Group.RemovePlanTile(this, true);
                }
                return true;
            }
            return false;
        }

        // Token: 0x06000D41 RID: 3393 RVA: 0x00003ADC File Offset: 0x00001CDC
        public bool ConstructTileComplete(int tileAssetId)
        {
            // Setting the asset moves the state to TileAssiged when it is found. Full progress is
            // then applied without sending, so it completes locally. The result is always false.
            this.AssigendTileAsset = AssetManager.FindTileAsset(tileAssetId);
            this.ConstructTile(1f, false);
            return false;
        }

        // Token: 0x06000D42 RID: 3394 RVA: 0x00002F3E File Offset: 0x0000113E
        public void ChangePlanTileState(ePlanTileState state)
        {
            if (this._state == state)
            {
                return;
            }
            this._state = state;
        }

        // Token: 0x06000D43 RID: 3395 RVA: 0x00003B08 File Offset: 0x00001D08
        public Vector3 GetRandomPosition()
        {
            return this.Position + JUtil.RandomVectorXZ(DcBase.TileSize, false);
        }
    }

}
