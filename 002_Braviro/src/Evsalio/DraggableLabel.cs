/*
 * Image tiles that can be selected, dragged and cycled through frames in edit mode, each sized to
 * its current frame image. Selection and drag state are static and shared by every tile, so the
 * first tile pressed owns the drag and its mouse moves shift all selected tiles by the same
 * offset. A press followed by a click settles the selection toggle, and two flags stop a drag or a
 * fresh press from undoing it. RestChair, RestBlock and RestOther only supply their frames, a key
 * and a static ImageRef that remembers the last frame chosen for that kind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Polimnia;

namespace Evsalio{
    class DraggableLabel : Label{
        internal static RestStore ImageCache;
        internal List<Image> Frames=new List<Image>();
        internal new string Tag;
        internal bool IsDragEnabled=false;
        internal ImageRef PrimaryRef;
        internal ImageRef CurrentRef;
        internal string Caption;
        internal FenviNia.InfoRecord XField;
        internal FenviNia.InfoRecord YField;
        internal FenviNia.InfoRecord ExtraField1;
        internal FenviNia.InfoRecord IndexField;
        internal FenviNia.InfoRecord ExtraField2;
        internal FenviNia.InfoRecord ExtraField3;
        /// <summary>
        /// When set, clicks add to or toggle within the selection instead of replacing it.
        /// </summary>
        internal static bool MultiSelect=false;
        /// <summary>
        /// When not empty, only tiles whose PrimaryRef.Key equals it react to presses and clicks.
        /// </summary>
        internal static string GroupKey="";
        /// <summary>
        /// Set by a drag move so the Click raised after the drag's release is ignored.
        /// </summary>
        bool wasDragged=false;
        /// <summary>
        /// Marks that the current press added this tile, so the Click that follows keeps it instead
        /// of toggling it off.
        /// </summary>
        bool selectedOnPress=false;
        internal int FrameIndex;
        System.ComponentModel.IContainer components=null;

        /// <summary>
        /// Order matters: frames must exist and ShowFrame must set BackgroundImage before
        /// InitComponent sets Size, because SetBoundsCore reads the image's dimensions.
        /// </summary>
        internal void InitializeVisuals(){
            InitImageArray();
            ShowFrame(CurrentRef.Index);
            InitComponent();
            this.DoubleBuffered=true;
            this.SetStyle(ControlStyles.SupportsTransparentBackColor,true);
            this.BackColor=Color.Transparent;
        }

        /// <summary>
        /// Guarantees at least one frame, so the modulo in ShowFrame never divides by zero.
        /// </summary>
        void InitImageArray(){
            if(Frames.Count==0)
                Frames.Add(FenviNia.ImageCache.Images["UG_REST_Chair"]);
        }

        /// <summary>
        /// Ignores the requested width and height and uses the background image's, so any resize,
        /// such as ShowFrame's Width=1, snaps the tile to its current frame.
        /// </summary>
        protected override void SetBoundsCore(int x,int y,int width,int height,BoundsSpecified specified){
            base.SetBoundsCore(x,y,BackgroundImage.Width,BackgroundImage.Height,specified);
        }

        /// <summary>
        /// Press point relative to the pressed tile; shared, since only one drag runs at a time.
        /// </summary>
        static Point supportMouseLocation;
        static internal bool IsDragging=false;
        static internal DraggableLabel activeDragItem=null;
        static internal List<DraggableLabel> SelectedItems=new List<DraggableLabel>();

        static internal bool IsEditMode=false;
        internal bool IsSelected=false;

        /// <summary>
        /// Pressing on an unselected item of the group selects it, as the only selection unless
        /// MultiSelect is on. Pressing on a selected item keeps the group, so the whole group drags
        /// together.
        /// </summary>
        void DraggableLabel_MouseDown(object sender,MouseEventArgs e){
            selectedOnPress=false;
            if(!IsEditMode)
                return;
            if(GroupKey!=""&&PrimaryRef.Key!=GroupKey)
                return;
            //Cerciorar referencia de quien movemos
            if(activeDragItem==null)
                activeDragItem=this;

            // A tile already in the selection is left as is, so pressing it drags the whole group;
            // only a newly added tile sets selectedOnPress.
            if(SelectedItems.IndexOf(this)<0){
                if(!MultiSelect)
                    SelectedItems.Clear();
                SelectedItems.Add(this);
                selectedOnPress=true;
                this.Parent.Refresh();
            }

            supportMouseLocation=e.Location;
            IsDragging=true;
            Cursor=Cursors.Hand;
        }

        internal void UpdateDisplayValues(){
            IndexField.Value=FrameIndex.ToString();
            XField.Value=TableMapForm.ScaleFromPixels(Left,TableShape.Horizontal).ToString();
            YField.Value=TableMapForm.ScaleFromPixels(Top,TableShape.Vertical).ToString();
        }

        void DraggableLabel_MouseMove(object sender,MouseEventArgs e){
            if(!IsDragging)
                return;
            //Que seamos nosotros, quien sea que este moviendo en este momento
            if(activeDragItem!=this)
                return;

            wasDragged=true;

            //mover a todos los siguientes
            Point DP=new Point();
            // The tile moves along with the pointer, so after each step e.Location comes back near
            // supportMouseLocation and the offset is only the movement since the last event; a
            // press at (10,10) and a move event at (14,12) shift every selected tile by (4,2).
            foreach(DraggableLabel S in SelectedItems){
                DP=S.Location;
                DP.Offset(e.Location.X-supportMouseLocation.X,e.Location.Y-supportMouseLocation.Y);
                S.Location=DP;

            }
            // Only the tile under the pointer refreshes its displayed fields; the other selected
            // tiles move without updating theirs.
            UpdateDisplayValues();
        }

        void DraggableLabel_MouseUp(object sender,MouseEventArgs e){
            if(activeDragItem!=this)
                return;

            // Only the drag owner ends the drag, clearing the shared state for the next press.
            activeDragItem=null;
            IsDragging=false;
            Cursor=Cursors.Default;
        }

        void DraggableLabel_DoubleClick(object sender,EventArgs e){
            if(!IsEditMode)
                return;

            // With four frames, index 3 plus one wraps to 0 in ShowFrame.
            ShowFrame(FrameIndex+1);

        }

        internal void ShowFrame(int index){
            // The modulo wraps the index into the frame list. CurrentRef points at a static
            // ImageRef in the subclasses, so writing it makes the next new tile of that kind start
            // on this frame.
            FrameIndex=index%Frames.Count;
            CurrentRef.Index=FrameIndex;
            this.BackgroundImage=Frames[FrameIndex];
            // Any width triggers SetBoundsCore, which resizes the tile to the new frame's image.
            this.Width=1;
            if(IndexField!=null)
                UpdateDisplayValues();
        }

        void DraggableLabel_Clicked(object sender,EventArgs e){
            // A drag also raises Click on release; that click is swallowed here and the flag
            // reset.
            if(wasDragged){
                wasDragged=false;
                return;
            }

            if(GroupKey!=""){
                if(PrimaryRef.Key!=GroupKey)
                    return;
            }


            // Without MultiSelect the list is cleared first, so the clicked tile becomes the only
            // selection.
            if(!MultiSelect){
                SelectedItems.Clear();
            }

            if(SelectedItems.IndexOf(this)<0){
                SelectedItems.Add(this);
            } else if(!selectedOnPress){
                SelectedItems.Remove(this);
            }
            selectedOnPress=false;

            // Repaints the parent and its tiles so the dotted borders match the new selection.
            this.Parent.Refresh();
        }

        void DraggableLabel_Paint(object sender,PaintEventArgs e){
            // Selected tiles get a dotted white border around the clip rectangle.
            if(SelectedItems.IndexOf(this)>=0)
                ControlPaint.DrawBorder(e.Graphics,e.ClipRectangle,Color.White,ButtonBorderStyle.Dotted);
        }

        protected override void Dispose(bool disposing){
            if(disposing&&(components!=null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitComponent(){
            this.SuspendLayout();
            this.BackColor=Color.White;
            this.Font=new Font("Homizio",20F,FontStyle.Bold,GraphicsUnit.Point,((byte)(0)));
            this.ForeColor=Color.Black;
            this.Size=new Size(51,50);
            this.TextAlign=ContentAlignment.MiddleCenter;
            this.Paint+=new PaintEventHandler(DraggableLabel_Paint);
            this.DoubleClick+=new EventHandler(DraggableLabel_DoubleClick);
            this.MouseMove+=new MouseEventHandler(DraggableLabel_MouseMove);
            this.Click+=new EventHandler(DraggableLabel_Clicked);
            this.MouseDown+=new MouseEventHandler(DraggableLabel_MouseDown);
            this.MouseUp+=new MouseEventHandler(DraggableLabel_MouseUp);
            this.ResumeLayout(false);
        }
    }

    class ImageRef{
        internal string Key;
        internal int Index;

        internal ImageRef(string key){
            Key=key;
        }

        internal ImageRef(int index){
            Index=index;
        }
    }

    class RestChair : DraggableLabel{
        System.ComponentModel.IContainer components=null;
        protected override void Dispose(bool disposing){
            if(disposing&&(components!=null)){
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitComponent(){
            this.SuspendLayout();           
            // 
            // Rest_Chair
            //             
            this.Name="Rest_Chair";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// InitChair must run first, because InitializeVisuals reads CurrentRef and Frames.
        /// </summary>
        internal RestChair(){
            InitChair();
            InitializeVisuals();
            InitComponent();
        }

        void InitChair(){
            CurrentRef=ChairRef;
            PrimaryRef=new ImageRef(ChairKey);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Chair"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Chair2"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Chair3"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Chair4"]);
        }

        /// <summary>
        /// Shared by every chair; ShowFrame writes the last chosen frame here, and new chairs start
        /// on it.
        /// </summary>
        internal static ImageRef ChairRef=new ImageRef(0);
        internal static string ChairKey="REST_CHAIR";
    }

    class RestBlock : DraggableLabel{

        internal RestBlock(){
            ConfigureBlockFrames();
            InitializeVisuals();
        }

        internal void ConfigureBlockFrames(){
            CurrentRef=BlockRef;
            PrimaryRef=new ImageRef(BlockKey);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Block"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Block2"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Block3"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Block4"]);
        }
		
        internal static ImageRef BlockRef=new ImageRef(0);
        internal static string BlockKey="REST_BLOCK";
    }

    class RestOther : DraggableLabel{

        internal RestOther(){
            ConfigureOtherFrames();
            InitializeVisuals();
        }

        internal void ConfigureOtherFrames(){
            CurrentRef=OtherRef;
            PrimaryRef=new ImageRef(OtherKey);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Pot"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Bush"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Crystal"]);
            Frames.Add(FenviNia.ImageCache.Images["UG_REST_Umbrella"]);
        }
		
        internal static ImageRef OtherRef=new ImageRef(0);
        internal static string OtherKey="REST_OTHER";
    }
}
