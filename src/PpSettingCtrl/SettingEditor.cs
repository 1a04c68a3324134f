/*
 * Base user control for settings editors. Derived editors override Title, ShowHelp,
 * CtrlClosingEdit and UpdateCtrl, and call Fire_TitleChanged when their title text changes so
 * hosts subscribed to TitleChanged can refresh it.
 */
namespace DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for SettingEditor.
	/// </summary>
	public class SettingEditor : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SettingEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#region codesnippet:97A549E4-3F4B-4150-B77E-B03929307168

		public event TitleChangedEventHandler TitleChanged; 

		/// <summary>
		/// Raises TitleChanged only when at least one handler is subscribed; derived editors call
		/// it after their Title value changes.
		/// </summary>
		protected void Fire_TitleChanged()
		{
			if (TitleChanged != null){
				TitleChanged();
			}
		}

		public delegate void TitleChangedEventHandler();

		/// <summary>
		/// 标题文字
		/// </summary>
		public virtual string Title
		{
			get
			{
				// The base editor has no title; derived editors supply one.
				return null;
			}
		}


		/// <summary>
		/// 帮助
		/// </summary>
		public virtual void ShowHelp()
		{
		}

		/// <summary>
		/// 关闭控件前的动作：主要用于提交编辑的内容到那个节点中；
		/// </summary>
		public virtual void CtrlClosingEdit()
		{

		}
		/// <summary>
		/// update the contrl by the selected TreeNode
		/// </summary>
		public virtual void UpdateCtrl(TreeNode nb)
		{

		}
		#endregion codesnippet:97A549E4-3F4B-4150-B77E-B03929307168


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes designer components only on an explicit Dispose, not during finalization,
			// then lets the base control release its own resources.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
