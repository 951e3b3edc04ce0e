/*
 * A self-painted spin control. It keeps its number in a shared ValueClass and draws a rounded
 * value field with plus and minus buttons through View. A LineEditor handles typing in place.
 * Pressing a button steps the value once and starts a timer, and each tick repeats that step while
 * the left button stays down. Mouse up resets the repeat state and stops the timer. View.Draw
 * recomputes the value, plus and minus rectangles on every paint, and the mouse handlers hit-test
 * against them, so hit areas follow the last paint. Changes made with the mouse or by typing raise
 * ValueChanged and copy the formatted text back to the line editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using AlraVio.Common.Helpers;



namespace AlraVio
{
    [ToolboxBitmap(typeof(NumericUpDown))]
	public class WelrevexNumericUpDown : System.Windows.Forms.Control
	{
		/// <summary>
		/// Repeat intervals in milliseconds. When plus is held, one step happens at mouse down,
		/// then one on each 250 ms tick. The fifth slow tick still steps before switching the timer
		/// to 50 ms, so there are six steps in about 1.25 s, then one every 50 ms.
		/// </summary>
		const int timerSlow = 250;
		const int timerFast = 50;
		const int numberOfSlowTimerBeforeFast = 5;
		/// <summary>
		/// Counts slow ticks since the last mouse up; OnMouseUp resets it to zero.
		/// </summary>
		int slowTimerCount;
        private enum eTimerSpeed { eFast, eSlow };

		eTimerSpeed currentTimerSpeed;

		/// <summary>
		/// Press and hover flags are read by View.Draw to pick button colours; plusPressed and
		/// minusPressed also decide what each timer tick does.
		/// </summary>
		internal bool hover = false;
		internal bool pressed = false;
		internal bool plusPressed = false;
		internal bool minusPressed = false;

		internal bool plusHover = false;
		internal bool minusHover = false;

		/// <summary>
		/// One timer serves both this control and the line editor, which subscribes its own Tick
		/// handler in the constructor, so stopping it here stops ticks for both.
		/// </summary>
		Timer timer = new Timer();
		/// <summary>
		/// The two entries are reported as accessibility children by
		/// GarveRaAccessibleObject.GetChild and Navigate.
		/// </summary>
		public ChildControl[] ChildrenControls = new ChildControl [2];

		/// <summary>
		/// Holds the value, limits, steps and formatting; every value property below delegates to
		/// it, and the line editor is given this same instance.
		/// </summary>
		internal ValueClass  valueClass = new ValueClass ();
		/// <summary>
		/// Passes straight through to valueClass and, unlike Thousands, does not repaint.
		/// </summary>
		public bool EnforceMultiple
		{
			get { return valueClass.EnforceMultiple;  }
			set { valueClass.EnforceMultiple = value; }
		}

		AlraVio.Common.Helpers.LineEditor  lineEditor ;
		[Category("Action")]
		public event EventHandler ValueChanged;

		/// <summary>
		/// Repaints because the formatted text drawn by View may change.
		/// </summary>
		[ Browsable(true),Category("Appearance")]
		public bool  Thousands
		{ get { return valueClass.Thousands; }
		  set {	valueClass.Thousands = value;
				Invalidate();
			} //set 
		} //Thousands

		[ Browsable(true) , Category("Appearance")]
		[ DefaultValue (eValueType.Integer)]
		public eValueType   ValueType 
		{ get { return valueClass.ValueType; }
		  set {	valueClass.ValueType = value;
				Invalidate ();
			} //set 
		} //ValueType

		/// <summary>
		/// Stored without any range check here; repaints so the new formatting shows.
		/// </summary>
		[ Browsable(true) , Category("Appearance")]
		public int    DecimalPlaces 
		{ get { return valueClass.floatDecimalPlaces;}
		  set {	valueClass.floatDecimalPlaces = value;
				Invalidate ();
			}//set
		} //DecimalPlaces
		
		/// <summary>
		/// Besides drawing, view keeps the hit rectangles from the last paint for the mouse
		/// handlers.
		/// </summary>
		View  view = new View  ();


		/// <summary>
		/// UserPaint plus OptimizedDoubleBuffer means OnPaint draws the whole surface into a back
		/// buffer.
		/// </summary>
		public WelrevexNumericUpDown()
		{
			SetStyle (ControlStyles.UserPaint, true);
			SetStyle (ControlStyles.OptimizedDoubleBuffer,true);
			ChildrenControls [0] = new ChildControl  (this,"child0");
			ChildrenControls [1] = new ChildControl  (this,"child1");
			Minimum = 0;
			Maximum = 100;
			Increment = 1;

			slowTimerCount = 0;
			currentTimerSpeed = eTimerSpeed.eSlow;

			// This handler is subscribed before lineEditor.timer_Tick below, so on each tick the
			// repeat step runs before the editor's tick handler.
			timer.Tick +=new EventHandler(timer_Tick);



			Font = new Font ("Arial",8.0F,FontStyle.Regular );
            // The editor starts with an empty rectangle; View.Draw assigns valueRect to its
            // ClientRectangle on every paint.
            lineEditor = new LineEditor(System.Drawing.Rectangle.Empty, timer, valueClass.ToString(), this);
            lineEditor.invalidateHost += new EventHandler(InvalidateRequest);
			lineEditor.editingDone += new EventHandler(LineEditor_EditingDone);
			lineEditor.valueClass = valueClass;
			timer.Tick +=new EventHandler(lineEditor.timer_Tick);

	
		}
		    

		protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
		{
			return new GarveRaAccessibleObject (this);
		}


		/// <summary>
		/// Parses the typed text into valueClass, then raises ValueChanged and repaints, whether or
		/// not the number actually changed.
		/// </summary>
		void LineEditor_EditingDone(object sender, EventArgs e)
		{
			valueClass.ToValue (lineEditor.stringValue);
			OnValueChanged(); 
			Invalidate();
		
		}


		void InvalidateRequest(object sender, EventArgs e)
		{Invalidate();}

		/// <summary>
		/// In keyboard edit mode this handler does nothing and only the editor's own tick handler
		/// works. If the left button is no longer held, both press flags are cleared so no step
		/// happens, though the slow-tick count still advances.
		/// </summary>
		void timer_Tick(object sender, EventArgs e)
		{
			if (lineEditor.KeyboardEditMode)
				return;

			if (Control.MouseButtons != MouseButtons.Left)
			{
			 plusPressed = false;
			 minusPressed = false;
			}

			if (plusPressed) 
						{	valueClass.IncValue();
							lineEditor.stringValue = valueClass.ToString();
							OnValueChanged();  
							Invalidate();
						}

			if (minusPressed) 
						{	valueClass.DecValue();
							lineEditor.stringValue = valueClass.ToString();
							OnValueChanged();  
							Invalidate();
						}
			// Once fast, the speed stays fast until OnMouseUp resets it to slow.
			if (currentTimerSpeed == eTimerSpeed.eSlow)
						{
							slowTimerCount ++;
							if (slowTimerCount >= numberOfSlowTimerBeforeFast )
							{
								currentTimerSpeed = eTimerSpeed.eFast;
								StartTimer(currentTimerSpeed );
							}
						}

		}

		/// <summary>
		/// Restarting an already running timer just applies the new interval.
		/// </summary>
		private void StartTimer(eTimerSpeed speed)
		{	int interval=0;
			switch (speed)
			{	case eTimerSpeed.eSlow:	interval = timerSlow ;break;
				case eTimerSpeed.eFast:	interval = timerFast ;break;
			}
			timer.Interval = interval;
			timer.Start(); 
			
		}

		/// <summary>
		/// Raised with empty arguments on every call; no comparison with the previous value is
		/// made.
		/// </summary>
		private void OnValueChanged()
		{
			if (ValueChanged != null) 
			{   System.EventArgs e = new System.EventArgs();
				ValueChanged(this,e); 
			} 
		
		
		}

		
		/// <summary>
		/// Keeps the parent Resize handler from being added twice if InitLayout runs again; Parent
		/// is dereferenced, so this relies on layout happening after the control is parented.
		/// </summary>
		bool parentResizeAttached = false ;
		protected override void InitLayout()
		{
			if (!parentResizeAttached)
			{
				Parent.Resize += new EventHandler(Parent_Resize);
				parentResizeAttached = true;
			}
			base.InitLayout();
		}


		private void Parent_Resize(object sender, EventArgs e)
		{
			Invalidate();
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);
		}



		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2241:ProvideCorrectArgumentsToFormattingMethods")]
		protected override void OnClick(EventArgs e)
		{
		 	base.OnClick (e);
		}

		/// <summary>
		/// While editing, the event goes to the line editor and the repeat state is left alone.
		/// Otherwise press flags clear, the count and speed return to slow, and the timer stops.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			if (lineEditor.KeyboardEditMode)
			{   lineEditor .OnMouseUp(mevent);
				base.OnMouseUp(mevent);
				return;
			}

			pressed = false;
			plusPressed = false;
			minusPressed = false;


			slowTimerCount = 0;
			currentTimerSpeed = eTimerSpeed.eSlow;
			timer.Stop();
			Invalidate();
			base.OnMouseUp (mevent);



		}

		/// <summary>
		/// A click inside valueRect focuses the control and starts editing with fresh text. A click
		/// anywhere else ends editing, so a press on plus or minus leaves edit mode before
		/// stepping.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs mevent)
		{
			if (view.valueRect.Contains (mevent.Location ))
			{	Focus ();
				lineEditor.stringValue = valueClass.ToString ();
				lineEditor.StartEditing ();
			}
			else
			{	lineEditor.EndEditing();
			}

			if (lineEditor.KeyboardEditMode)
			{	lineEditor .OnMouseDown(mevent);
				base.OnMouseDown(mevent);
				return;
			}

			 // Set for any press, even one outside both buttons.
			 pressed = true;
			// Steps once at once, then starts the timer at currentTimerSpeed, which OnMouseUp has
			// reset to slow.
			if (view.plusRect.Contains (mevent.Location ))
			{
				plusPressed = true;
				ValueIncrement();
				StartTimer(currentTimerSpeed);
				Invalidate();

			}

			if (view.minusRect.Contains (mevent.Location ))
			{
				minusPressed = true;
				ValueDecrement();
				StartTimer (currentTimerSpeed);
				Invalidate();

			}
		
			base.OnMouseDown(mevent);
		
		}

        /// <summary>
        /// Raises ValueChanged before the editor text is updated and does not repaint; the
        /// mouse-down path invalidates afterwards.
        /// </summary>
        public void ValueDecrement()
        {
            valueClass.DecValue();
            OnValueChanged();
            lineEditor.stringValue = valueClass.ToString();        
        }

        public void ValueIncrement()
        {
            valueClass.IncValue();
            OnValueChanged();
            lineEditor.stringValue = valueClass.ToString();
        }

		/// <summary>
		/// Any delta above zero steps up and any other delta steps down, one step per message
		/// whatever its size; the delta is also written to the console.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			Console.WriteLine("OnMouseWheel " + e.Delta.ToString());
			if (e.Delta > 0)
						{	valueClass.IncValue();
							lineEditor.stringValue = valueClass.ToString();
							OnValueChanged();  
							Invalidate();
						}
			else		{	valueClass.DecValue();
							lineEditor.stringValue = valueClass.ToString();
							OnValueChanged();  
							Invalidate();
						}
			base.OnMouseWheel (e);
		}
		/// <summary>
		/// While the pointer stays inside a button, every move invalidates again, not only the
		/// first entry.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (lineEditor.KeyboardEditMode)
			{	lineEditor .OnMouseMove (e);
				base.OnMouseMove (e);
				return ;
			}
			if (view.plusRect.Contains (e.Location))
			{	plusHover=true;
				Invalidate();
			}
			else
			{
				if (plusHover)
				{	plusHover = false; 
					Invalidate();
				}
			}
			
			if (view.minusRect.Contains (e.Location ))
			{	minusHover=true;
				Invalidate();
			}
			else
			{
				if (minusHover)
				{	minusHover = false; 
					Invalidate();
				}
			}

			base.OnMouseMove(e);
		}
		/// <summary>
		/// Losing focus while typing ends editing and calls the editor's OnEditingDone.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{	if (lineEditor.KeyboardEditMode)
			{	lineEditor .EndEditing ();
				lineEditor .OnEditingDone();
			}//if (lineEditor.KeyboardEditMode)

			base.OnLostFocus (e);
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			hover = true;
			base.OnMouseEnter (e);
		}
		/// <summary>
		/// Hover flags clear here with a repaint, but hover itself changes without one.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			hover = false;
			if (minusHover)
			{	minusHover = false; 
				Invalidate();
			}
			if (plusHover)
			{	plusHover = false;
				Invalidate();
			}
			base.OnMouseLeave (e);
		}


		/// <summary>
		/// Key events reach the line editor only in edit mode; base handling always runs.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{	if (lineEditor.KeyboardEditMode)
						{	lineEditor .OnKeyDown (e);
						}
			base.OnKeyDown (e);
		}

		protected override void OnNotifyMessage(Message m)
		{
			base.OnNotifyMessage (m);
		}
		protected override void DefWndProc(ref Message m)
		{
			base.DefWndProc (ref m);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{	if (lineEditor.KeyboardEditMode)
						{	lineEditor .OnKeyUp (e);
						}
			base.OnKeyUp (e);
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{	if (lineEditor.KeyboardEditMode)
			{	lineEditor .OnKeyPress (e);
			}
			base.OnKeyPress (e);
		}

		/// <summary>
		/// On key down, virtual key codes are mapped to editor calls and the editor's return value
		/// becomes the handled flag. Keypad digits 96 to 105 are turned into the character codes 48
		/// to 57, so 101 gives 53, the digit 5. Top-row digits 48 to 57 pass unchanged. Codes 189
		/// and 109 send '-'. Other listed codes pass through unchanged, and anything else falls to
		/// base.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		
		{	
			//down=40
			//right=39
			//up=38
			//left=37
			// return =13
			//backspace=8
			//0=96

			if (msg.Msg == 0x100)//WM_KEYDOWN=256=0x100
			{	
				Console.WriteLine (msg.WParam.ToString ("X")+"  "+msg.LParam.ToString ("X"));

				if (msg.WParam.ToInt32 ()==39)	{	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Right);}
				if (msg.WParam.ToInt32 ()==37)	{	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Left );}
				if (msg.WParam.ToInt32 ()==38)	{	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Up);}
				if (msg.WParam.ToInt32 ()==40)	{	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Down);}
				if (msg.WParam.ToInt32 ()==8) { 	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_BackSpace);}
				if (msg.WParam.ToInt32 ()==13){ 	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Return);}
				if (msg.WParam.ToInt32 ()== 189 || msg.WParam.ToInt32 ()== 109 ) { return  lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Character,'-');}
				if (msg.WParam.ToInt32 ()>= 96 && msg.WParam.ToInt32 ()<=105){ 	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Character,msg.WParam.ToInt32 ()-96+48);}
				if (msg.WParam.ToInt32 ()>= 48 && msg.WParam.ToInt32 ()<= 57)
				{	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Character,msg.WParam.ToInt32 ());}
				if (msg.WParam.ToInt32()== 188 || msg.WParam.ToInt32 () == 190 || msg.WParam.ToInt32 ()==110)//comma,fullstop)
				{	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Character,msg.WParam.ToInt32 ());}

				if (msg.WParam.ToInt32()>= 97 && msg.WParam.ToInt32 ()<= 102)
							{	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Character,msg.WParam.ToInt32 ());}
				
				if (msg.WParam.ToInt32()>= 65 && msg.WParam.ToInt32 ()<= 70)
							{	return lineEditor .ExtendedKeyPressed(eExtendedKey.eKey_Character,msg.WParam.ToInt32 ());}

			}//WM_KEYDOWN

			return base.ProcessCmdKey (ref msg, keyData);
		} //ProcessCmdKey

		/// <summary>
		/// The setter goes through valueClass.SetValue, refreshes the editor text and repaints, but
		/// does not raise ValueChanged.
		/// </summary>
		public int Value
		{
			  get {  return valueClass.ToValueInt (); }
		  
			set 
			{	valueClass.SetValue (value);
				
				lineEditor .stringValue = valueClass.ToString ();
				Invalidate(); 
			}
		}
		/// <summary>
		/// The setter does not touch the editor text; View.Draw copies it from valueClass on the
		/// next paint when not editing.
		/// </summary>
		public double ValueFloat
		{get { return valueClass.ToValueFloat (); }
			 set 
			{	valueClass.SetValue (value); 
				Invalidate();}
		}
		/// <summary>
		/// Limit and step properties write straight into valueClass without repainting or
		/// re-clamping the current value.
		/// </summary>
		public int Increment
		{
            get { return valueClass.intInc; }
			set {valueClass.intInc = value; }
		}
		public int Minimum
		{
            get { return valueClass.intMinimum; }
			set {valueClass.intMinimum = value; }
		}
		public int Maximum
		{
			
            get { return valueClass.intMaximum; }
            set { valueClass.intMaximum = value; }
		}


		public double IncrementFloat
		{
            get { return valueClass.floatInc; }
			set {valueClass.floatInc = value; }
		}
		public double MinimumFloat
		{
            get { return valueClass.floatMinimum; }
			set {valueClass.floatMinimum = value; }
		}
		public double MaximumFloat
		{
			
            get { return valueClass.floatMaximum; }
            set { valueClass.floatMaximum = value; }
		}


		/// <summary>
		/// Rotates pt about mid by degrees. Each product is truncated to int on its own. For
		/// example pt (10,0), mid (0,0) and 90 degrees give X = 0 - 0 and Y = 0 + 10, so the result
		/// is (0,10); with y pointing down this looks clockwise.
		/// </summary>
		private Point RotatePoint(Point pt,Point mid,double degrees)
		{
			Point pt0 = Point.Empty ;
			
			pt0.X = (int ) ((pt.X-mid.X)*Math.Cos(Math.PI / 180.0 * (degrees ))) - (int ) ((pt.Y-mid.Y)*Math.Sin(Math.PI / 180.0 * (degrees )));
			pt0.Y = (int ) ((pt.Y-mid.Y)*Math.Cos(Math.PI / 180.0 * (degrees ))) + (int) ((pt.X-mid.X)*Math.Sin(Math.PI / 180.0 * (degrees )));


			pt0.X +=mid.X ;
			pt0.Y +=mid.Y ;
			return pt0;
		}
		/// <summary>
		/// Computes the same rotation about mid as RotatePoint, with the same per-term truncation.
		/// </summary>
		private Point TranslatePoint(Point pt,Point mid,double degrees)
		{
			Point pt0 = Point.Empty ;
			
			pt0.X = (int ) ((pt.X-mid.X)*Math.Cos(Math.PI / 180.0 * (degrees ))) - (int ) ((pt.Y-mid.Y)*Math.Sin(Math.PI / 180.0 * (degrees )));
			pt0.Y = (int ) ((pt.Y-mid.Y)*Math.Cos(Math.PI / 180.0 * (degrees ))) + (int) ((pt.X-mid.X)*Math.Sin(Math.PI / 180.0 * (degrees )));


			pt0.X +=mid.X ;
			pt0.Y +=mid.Y ;
			return pt0;
		}

		/// <summary>
		/// Multiply uses GDI+'s default Prepend order, so the result translates a point by (x, y)
		/// first and then rotates it about the origin.
		/// </summary>
		private Matrix BuildMatrix(float degrees, float x, float y)
		{
			Matrix matrix= new Matrix();
			Matrix matrix2 = new Matrix();

			matrix2.Translate(x, y);

			matrix.Rotate(degrees);
			matrix.Multiply(matrix2);

			return matrix;
  		}

		/// <summary>
		/// Painting also refreshes view's hit rectangles and the editor's rectangle and text.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			view.Draw (this,valueClass, pevent.Graphics, lineEditor);
		}
	
		
		private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WelrevexNumericUpDown
            // 
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WelrevexNumericUpDown_KeyDown);
            this.ResumeLayout(false);

        }

        private void WelrevexNumericUpDown_KeyDown(object sender, KeyEventArgs e)
        {

        }
	
		/// <summary>
		/// Heights below 20 are raised to 20; setting Size here fires this handler again, which
		/// then passes.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
		 	if (Size.Height <MIN_HEIGHT )Size = new Size (Size.Width ,MIN_HEIGHT);
		 	base.OnSizeChanged (e);
		}
	
		const int MAX_HEIGHT = 20;
		const int MIN_HEIGHT = 20;

		//====================================
		// Child Control Class
		//====================================

		public class ChildControl: Control 
		{
			/// <summary>
			/// The Control(parent, text) base constructor makes each child a control of the spinner
			/// with the given text.
			/// </summary>
			public ChildControl (Control parent,string text):base (parent,text)
			{
				
			}  
			protected override AccessibleObject CreateAccessibilityInstance()
			{
				return new WelrevexAccessibleObject (this) ;
			}

		} //public class ChildControl : Control 



		///<summary>
		///Accessibility for the control
		///</summary>
		private class GarveRaAccessibleObject : Control.ControlAccessibleObject 
		{
			/// <summary>
			/// Set with as, so an owner that is not a WelrevexNumericUpDown leaves this null.
			/// </summary>
			private WelrevexNumericUpDown ctrl;

			public GarveRaAccessibleObject(Control ownerControl) : base (ownerControl)
			{
				ctrl = ownerControl as WelrevexNumericUpDown; 
			}
			 /// <summary>
			 /// AccessibleName wins when set; otherwise the control's Text is reported.
			 /// </summary>
			 public override string Name {
				 get {
					 string name = ctrl.AccessibleName;
					 if (name != null) {
						 return name;
					 }
					 return ctrl.Text; 
				 }
				 set 
				 {
					 base.Name  = value;
				 }

			 }
			 /// <summary>
			 /// Always reported as ReadOnly, whatever the control's state.
			 /// </summary>
			 public override System.Windows.Forms.AccessibleStates State
			{
				 get {	return AccessibleStates.ReadOnly; }
			}

			 /// <summary>
			 /// Fixed at two, the length of ChildrenControls.
			 /// </summary>
			 public override int GetChildCount ()
			 { return 2; }	

			 /// <summary>
			 /// Out-of-range indexes yield null rather than throwing.
			 /// </summary>
			 public override AccessibleObject GetChild(int index) 
			 {
				 return (index >= 0 && index < ctrl.ChildrenControls.Length) ? ctrl.ChildrenControls[index].AccessibilityObject : null;
			 }
			/// <summary>
			/// Down and Next lead to the second child, Up and Previous to the first, and every
			/// other direction gives null.
			/// </summary>
			public override AccessibleObject Navigate(AccessibleNavigation navdir)
			{

				switch (navdir)
				{
					case AccessibleNavigation.Down:
					case AccessibleNavigation.Next:
						return GetChild(1);
					
					case AccessibleNavigation.Up:
					case AccessibleNavigation.Previous:
						return  GetChild (0) ;
					default:
								 return null;

				} //switch (navdir)

			}//Navigate

			/// <summary>
			/// Fixed description string for screen readers.
			/// </summary>
			public override string Description  {	get { return "WelrevexNumericUpDown(Spinner)";	} }

		}//private class GarveRaAccessibleObject :Control.ControlAccessibleObject 

		///<summary>
		///Accessibility for the control
		///</summary>
		private class WelrevexAccessibleObject : Control.ControlAccessibleObject 
		{
			private Control ctrl;

			/// <summary>
			/// Accessibility object for each ChildControl, which reports no children of its own.
			/// </summary>
			public WelrevexAccessibleObject(Control ownerControl) : base (ownerControl)
			{
				ctrl = ownerControl ; 
			}
			 public override string Name {
				 get {
					 string name = ctrl.AccessibleName;
					 if (name != null) {
						 return name;
					 }
					 return ctrl.Text; 
				 }
				 set 
				 {
					 base.Name  = value;
				 }

			 }
			 public override System.Windows.Forms.AccessibleStates State
			{
				 get {	return AccessibleStates.ReadOnly; }
			}

		 
			 public override int GetChildCount ()
			 {	return 0 ;	}
		

			public override string Description  {	get { return "WelrevexNumericUpDown(Child)"; } }
			
		}//private class WelrevexAccessibleObject :Control.ControlAccessibleObject 


	} //public class WelrevexNumericUpDown : Control

	#region paint

	/// <summary>
	/// Draw writes the rectangles below on every paint, and the mouse handlers read them between
	/// paints.
	/// </summary>
	class View
	{
		internal Rectangle  valueRect;
		internal Rectangle  plusRect;
		internal Rectangle  minusRect;
		internal Rectangle  valueStringRect;
		
		/// <summary>
		/// Lays out the value field and buttons, fills and outlines them, draws the plus and minus
		/// glyphs, and lets the line editor paint the text last.
		/// </summary>
		public void Draw(WelrevexNumericUpDown model,ValueClass valueClass, System.Drawing.Graphics graphics,LineEditor lineEditor)
		{			
			Color gradientStartDark = Color.FromArgb(253, 253, 253);//1
			Color gradientEndDark = Color.FromArgb(218, 218, 218);//2
			Color gradientStartLight =  Color.FromArgb(240, 240, 240);
			Color gradientEndLight = Color.FromArgb(246, 246, 246);
			Color buttonPressDark = Color.FromArgb(152, 243, 236);                 
			Color buttonHover = Color.FromArgb(29, 211, 210);

			Color buttonPressLight = Color.FromArgb(216, 243, 241);
			Color buttonHoverLight = Color.FromArgb(160, 224, 220);

			Color outline = Color.FromArgb(206, 206, 206);//5
			Color Special = Color.FromArgb(29, 211, 210);//4

			Color black = Color.Black ;
			Color gray = Color.Gray ;
			Color gradientStart =gradientStartDark ;
			Color gradientEnd = gradientEndDark ;
			Color fc = model.ForeColor;
			Color outlineColor = outline;
            Color buttonBkColor = System.Drawing.Color.FromArgb(0, 176, 176);
			Color textColor = System.Drawing.Color.Black;
            Color buttonBorder = Color.FromArgb(182, 182, 182);//3
            Color arrowBorderColor= buttonBorder;
			Color plusButtonBkCol= Color.FromArgb(240, 240, 240);
			Color minusButtonBkCol= Color.FromArgb(240, 240, 240);  

			// A pressed button's colour wins over hover.
			if (model.plusPressed )
			{
			   plusButtonBkCol = buttonPressDark;
		    }


			else if (model.plusHover )
			{
				plusButtonBkCol = buttonPressLight;

			}
			
			if (model.minusPressed)
			{
             minusButtonBkCol	=buttonPressDark ;
		    }


			else if (model.minusHover )
			{
			minusButtonBkCol= buttonPressLight;

			}


			// When disabled, the text turns grey and the lighter gradient is used.
			if (!model.Enabled )
			{   fc = gray ;
				gradientStart  = gradientStartLight ;
				gradientEnd = gradientEndLight;
			}
			
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			

			System.Drawing.Color backgroundColor = System.Drawing.Color.White;

			// With a parent, its colour is taken opaque, so the corners outside the rounded shapes
			// match it; without one they stay white.
			if (model.Parent !=null)
			{backgroundColor = Color.FromArgb (255,model.Parent.BackColor.R ,model.Parent.BackColor.G,model.Parent.BackColor.B );}
			graphics.Clear(backgroundColor) ;

			 // Diameter in pixels of the corner arcs.
			 int rWid=5;
			string valueString =  model.valueClass.ToString ();

			SizeF valueStringSizeF = graphics.MeasureString (valueString,model.Font);
			int valueStringWidth = (int)(valueStringSizeF.Width +10.0F)+12;
			
			// One pixel is taken off the height so bottom outlines fit. For an 80x20 control,
			// valueRect spans x 0 to 68, plus spans x 68 to 80 and y 0 to 9, and minus spans y 9
			// to 19.
			Rectangle  intRect = new Rectangle (0,0,model.ClientRectangle.Width,model.ClientRectangle.Height-1 );

		 	valueRect = new Rectangle (intRect.Left,intRect.Top,intRect.Right-12,intRect.Bottom);
            plusRect = Rectangle.FromLTRB(intRect.Right - 12, intRect.Top, intRect.Right, (intRect.Bottom / 2));
            minusRect = Rectangle.FromLTRB(intRect.Right - 12, (intRect.Bottom / 2), intRect.Right, intRect.Bottom);
			lineEditor .ClientRectangle  = valueRect;

			// Only the left corners of the value field are rounded; the right side is a straight
			// line against the buttons.
			GraphicsPath valuePath = new GraphicsPath ();
			valuePath.StartFigure ();
			valuePath.AddArc(0,0,rWid,rWid,180.0F,90.0F);
			valuePath.AddLine(valueRect.Right,valueRect.Top ,valueRect.Right ,valueRect.Bottom); 
			valuePath.AddArc(valueRect.Left,valueRect.Bottom-rWid,rWid,rWid,90.0F,90.0f);
            valuePath.CloseFigure();

			// The plus path rounds only its top-right corner and the minus path only its
			// bottom-right corner, so together they complete the outer shape.
			GraphicsPath plusPath = new GraphicsPath ();
			plusPath.StartFigure ();
			plusPath.AddLine (plusRect.Left ,plusRect.Bottom ,plusRect.Left,valueRect.Top  );
			plusPath.AddArc  (plusRect.Right- (rWid+1) ,plusRect.Top ,rWid,rWid,270.0F,90.0F );
			plusPath.AddLine (plusRect.Right-1,plusRect.Bottom ,plusRect.Left ,plusRect.Bottom );
			plusPath.CloseFigure ();

			GraphicsPath minusPath = new GraphicsPath ();
			minusPath.StartFigure ();
			minusPath.AddLine (minusRect.Left ,minusRect.Top ,minusRect.Right-1,minusRect.Top );
			minusPath.AddArc  (minusRect.Right- (rWid+1) ,minusRect.Bottom-rWid ,rWid,rWid,0,90.0F  );
			minusPath.AddLine (minusRect.Left ,minusRect.Bottom ,minusRect.Left ,minusRect.Top );
			minusPath.CloseFigure ();

		 	Rectangle paintRectangle = new Rectangle(15,0,model.ClientRectangle.Width -16,model.ClientRectangle.Height);

			// A 90-degree gradient over the whole client area runs vertically, starting with
			// gradientEnd at the top.
			using (LinearGradientBrush dispBrush = new LinearGradientBrush(model.ClientRectangle,
																	gradientEnd, gradientStart, 
																	90.0F))
			{   graphics.FillPath(dispBrush,valuePath);}

			using(SolidBrush plusBrush = new SolidBrush (plusButtonBkCol ))
			{graphics.FillPath (plusBrush,plusPath );}

			using(SolidBrush minusBrush = new SolidBrush (minusButtonBkCol))
			{graphics.FillPath (minusBrush,minusPath );}
			
			using (Pen borderPen = new Pen (outlineColor,1.0F))
			{
				graphics.DrawPath (borderPen,valuePath);

				graphics.DrawPath (borderPen,plusPath);
				graphics.DrawPath (borderPen,minusPath);
			}
			// These paths are not in using blocks, so they are disposed by hand after the last
			// use.
			valuePath.Dispose (); plusPath.Dispose (); minusPath.Dispose ();
			
			using (SolidBrush textBrush = new SolidBrush(fc))
			using (StringFormat textFormat = new StringFormat ())
			{
				textFormat.Alignment = StringAlignment.Near;
				textFormat.LineAlignment = StringAlignment.Center;
			}
			
			valueStringRect = Rectangle.FromLTRB (intRect.Left,intRect.Top ,plusRect.Left ,minusRect.Bottom );

			// Draws the vertical divider left of the buttons and the horizontal one between plus
			// and minus.
			using(Pen apen = new Pen (outlineColor))
			{	graphics.DrawLine(apen,plusRect.Left ,plusRect.Top ,minusRect.Left ,minusRect.Bottom -1 );	
				graphics.DrawLine(apen,minusRect.Left ,minusRect.Top ,minusRect.Right,minusRect.Top  );
			}

			// Antialiasing is turned off so the one-pixel glyph lines stay sharp.
			graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None ;
			float contrast  = 1.0F;
			// Disabled glyphs use black with contrast 0.55.
			if (!model.Enabled ) {contrast = 0.55F;}
			Color contrast_color = CommonColor.SetContrast(contrast,Color.Black);
			using(Pen contrastpen =new Pen (contrast_color ))
			{		{	float x0,y0;
						int size =2;
						// The glyph centre is shifted one pixel left and has arms of 2. For
						// plusRect x 68 to 80 and y 0 to 9, the centre is (73, 4.5) and the
						// vertical stroke runs from 2.5 to 6.5.
						RectangleF nfrect = RectangleF.FromLTRB (plusRect.Left ,plusRect.Top ,plusRect.Right ,plusRect.Bottom);
						nfrect.Offset (-1.0F,0.0F); 
						x0 = nfrect.Left + nfrect.Width / 2.0F;//center width
						y0 = nfrect.Top + nfrect.Height / 2.0F;//center height
						
						

						
						graphics.DrawLine(contrastpen, x0, y0-size, x0, y0+size);
						graphics.DrawLine(contrastpen, x0-size, y0, x0+size, y0);

						nfrect = RectangleF.FromLTRB (minusRect.Left ,minusRect.Top ,minusRect.Right ,minusRect.Bottom);
						nfrect.Offset (-1.0F,0.0F); 
						x0 = nfrect.Left + nfrect.Width / 2.0F;//center width
						y0 = nfrect.Top + nfrect.Height / 2.0F;//center height
						
						graphics.DrawLine(contrastpen, x0-size, y0, x0+size, y0);
						
					}
					// Outside editing, the shown text is rebuilt from valueClass on each paint;
					// while editing, the typed text is kept.
					if (!lineEditor .KeyboardEditMode )
					{	lineEditor .stringValue = valueClass.ToString ();
					}
				// Drawn after all fills so the text lies on top of the background.
				lineEditor.OnPaint (graphics,model.Font,model );
				
			}
		}
	}

	#endregion paint

}
