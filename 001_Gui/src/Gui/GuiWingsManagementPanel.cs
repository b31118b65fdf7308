/*
 * Builds the wings management panel from a layout and gives it two working subpanels: one for
 * renaming wing ranks and one with a grid of per-rank permission checkboxes. Each plain child
 * panel found in the layout is removed and replaced by a typed wrapper built from it, unless the
 * layout already holds the typed panel. The rank boxes and checkboxes send edits through the guild
 * and community protocol objects, and periodic updates pull the current names and permissions back
 * into the controls. HasFocus tells callers whether a rank name box is being typed in.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BsgoEditor.GUIEditor;

namespace Gui
{
	/// <summary>
	/// A panel specific to the management of wings. Contains logic needed for the wings management panel to function.
	/// </summary>
	[UseInGuiEditor("GUI/_NewGui/layout/wings/wingsManagementPanel")]
	public class GuiWingsManagementPanel : GuiPanel
	{
		/// <summary>
		/// A subpanel of GuiWingsManagementPanel, designed for the naming system of wings.
		/// </summary>
		public class GuiRoleNamingPanel : GuiPanel
		{
			/// <summary>
			/// Name of the layout child that Initialize wraps into this panel.
			/// </summary>
			public static string ms_PanelName = "rolePanel";
			private const string mc_inputboxName = "inputTextBox";

			/// <summary>
			/// One box per rank, in rank order: entry i edits the role whose numeric value is i +
			/// 1, and PeriodicUpdate relies on this order.
			/// </summary>
			[HideInInspector]
			private List<GuiInputTextBox> m_inputboxList = new List<GuiInputTextBox>();

			public GuiRoleNamingPanel( GuiPanel panel ) : base( panel )
			{
				// Runs one fewer time than GuildRole has values. Role value 0 gets no box, so box
				// "inputTextBox0" edits role 1, "inputTextBox1" edits role 2, and so on.
				for ( int i = 0; i < Enum.GetValues( typeof( GuildRole ) ).Length - 1; ++i )
				{
					GuiInputTextBox inputBox = Find<GuiInputTextBox>( mc_inputboxName + i.ToString() );

					GuildRole role = (GuildRole)((byte)i+1);
					// Sends a rename request on every text change. The lambda captures this
					// iteration's role, not the loop index.
					inputBox.OnTextChanged = ( text ) =>
					{
						CommunityProtocol.GetProtocol().RequestGuildChangeRankName( role, text );
					};

					// Without a Game instance the box keeps its layout text and active state. It
					// still gets its handler and is still listed.
					if ( Game.Instance != null )
					{
						inputBox.IsActive = Game.Me.Guild.GetPermissionFor( Game.Me.Guild.GuildRole, GuildOperation.ChangeRankNames );
						inputBox.Text = Game.Me.Guild._RankName( role );
						inputBox.EmptyStringMessage = Tools.FormatWingRole( role );
					}

					m_inputboxList.Add( inputBox );
				}
			}

			/// <summary>
			/// Returns true if any rank box has focus. The loop checks every box, with no early
			/// exit.
			/// </summary>
			public bool FocusedInput()
			{
				bool focused = false;

				foreach(GuiInputTextBox inputBox in m_inputboxList)
				{
					if( inputBox.IsFocused )
					{
						focused = true;
					}
				}
				return focused;
			}

			public override void PeriodicUpdate()
			{
				base.PeriodicUpdate();

				for ( int i = 0; i < m_inputboxList.Count; ++i )
				{
					GuildRole role = (GuildRole)((byte)i + 1);
					// A focused box is not overwritten, so server names do not replace what the
					// user is typing.
					if (!m_inputboxList[i].IsFocused)
					{
						m_inputboxList[i].Text = Game.Me.Guild._RankName(role);
					}
					// Editing is allowed only if the local player's own rank holds
					// ChangeRankNames, checked again on each update.
					m_inputboxList[i].IsActive = Game.Me.Guild.GetPermissionFor(Game.Me.Guild.GuildRole, GuildOperation.ChangeRankNames);
					m_inputboxList[i].EmptyStringMessage = Tools.FormatWingRole(role);
				}
			}
		}

		/// <summary>
		/// A subpanel of the GuiWingsManagementPanel, designed for the change of permissions within a wing.
		/// </summary>
		public class GuiRolePermissionsPanel : GuiPanel
		{
			public static string ms_PanelName = "permissionsPanel";

			/// <summary>
			/// A subpanel of GuiRolePermissionsPanel, designed to hold the permissions for each row.
			/// </summary>
			private class GuiPermissionsRowPanel : GuiPanel
			{
				public static string ms_PanelName = "rowPanel";

				private const string mc_darkBGName = "darkBackground";
				private const string mc_lightBGName = "lightBackground";

				[HideInInspector]
				private GuiImage m_darkRowBackground;
				[HideInInspector]
				private GuiImage m_lightRowBackground;

				/// <summary>
				/// Template row taken from the layout. It is hidden at runtime and used as the
				/// source for each real row.
				/// </summary>
				[HideInInspector]
				private PermissionRow m_defaultRowPanel;
				[HideInInspector]
				private List<PermissionRow> m_permissionRows = new List<PermissionRow>();

				/// <summary>
				/// A subpanel of GuiPermissionsRowPanel, designed to hold the options for each permission.
				/// </summary>
				private class PermissionRow : GuiPanel
				{
					public static string ms_PanelName = "permissionRowPanel";

					private const string mc_permissionName = "permissionLabel";
					private const string mc_checkboxName = "checkbox";

					[HideInInspector]
					private GuiLabel m_permissionLabel;

					[HideInInspector]
					private GuildOperation m_permission;

					[HideInInspector]
					private List<GuiCheckbox> m_checkboxList = new List<GuiCheckbox>();

					/// <summary>
					/// Setting a different operation refreshes both the checkboxes and the label.
					/// Setting the same value does nothing.
					/// </summary>
					public GuildOperation Permission
					{
						get { return m_permission; }
						set {
							if( m_permission != value ) 
							{
								m_permission = value;
								CheckPermissions();
							}
						}
					}

					public PermissionRow(GuiPanel panel) : base(panel)
					{
						m_permissionLabel = Find<GuiLabel>( mc_permissionName );

						// One checkbox per rank, with the same i + 1 role mapping as the rank name
						// boxes: "checkbox0" belongs to role 1.
						for( int i = 0; i < Enum.GetValues(typeof(GuildRole)).Length - 1; ++i )
						{
							m_checkboxList.Add( Find<GuiCheckbox>( mc_checkboxName + i.ToString() ) );

							GuildRole role = (GuildRole)((byte)i+1);
							m_checkboxList[i].OnCheck = (isChecked) =>
							{
								// Reads m_permission when clicked, so the checkbox applies
								// whatever operation the row holds at that moment.
								Game.Me.Guild.SetPermissionFor( role, m_permission, isChecked );
							};

							if( Game.Instance != null )
							{
								CheckPermission( i );
							}
						}
					}

					void CheckPermissions()
					{
						if( Game.Instance != null )
						{
							for( int i = 0; i < m_checkboxList.Count; ++i )
							{
								CheckPermission( i );
							}
						}

						m_permissionLabel.Text = GetPermissionString( m_permission );
					}

					/// <summary>
					/// The checkbox state shows whether the role holds the row's operation.
					/// Editability is a separate chain of conditions, and every one must hold.
					/// </summary>
					void CheckPermission( int index )
					{
						GuildRole role = (GuildRole)((byte)index + 1);
						m_checkboxList[index].IsChecked = Game.Me.Guild.GetPermissionFor( role, m_permission );

						bool isActive = Game.Me.Guild.GetPermissionFor( Game.Me.Guild.GuildRole, GuildOperation.ChangePermissions );
						// Only ranks strictly below the player's own can be edited. For a player
						// whose role value is 3, the columns for roles 1 and 2 can be active, but
						// role 3 and above cannot.
						isActive &= (byte)Game.Me.Guild.GuildRole > (byte)role;
						isActive &= !(role == GuildRole.Pilot && m_permission == GuildOperation.PromoteDemote); //Pilots can't promote/demote
						isActive &= !(role == GuildRole.Recruit && m_permission == GuildOperation.PromoteDemote); //Recruits can't promote/demote

						isActive &= !(role == GuildRole.Recruit && m_permission == GuildOperation.KickMember); //Recruits can't kick someone below them
						isActive &= !(role == GuildRole.Recruit && m_permission == GuildOperation.ChangePermissions); //Recruits can't change their wing's permissions

						m_checkboxList[index].IsActive = isActive;
					}

					public override void PeriodicUpdate()
					{
						base.PeriodicUpdate();
						CheckPermissions();
					}

					/// <summary>
					/// Turns an operation into a localization key. Any operation not listed gets a
					/// plain English notice naming it instead.
					/// </summary>
					string GetPermissionString( GuildOperation permission )
					{
						switch( permission )
						{
							case GuildOperation.ChangePermissions:
								return "%$bgo.Wings.permission_labels.change_permission%";
							case GuildOperation.ChangeRankNames:
								return "%$bgo.Wings.permission_labels.change_rank_name%";
							case GuildOperation.Invite:
								return "%$bgo.Wings.permission_labels.invite%";
							case GuildOperation.PromoteDemote:
								return "%$bgo.Wings.permission_labels.promote_demote%";
							case GuildOperation.KickMember:
								return "%$bgo.Wings.permission_labels.kick_member%";
							case GuildOperation.OfficerChat:
								return "%$bgo.Wings.permission_labels.officer_chat%";
							default:
								return "Current permission, " + permission.ToString() + ", has not been added to be localized";
						}
					}
				}

				public GuiPermissionsRowPanel(GuiPanel panel) : base(panel)
				{
					m_darkRowBackground = Find<GuiImage>( mc_darkBGName );
					m_lightRowBackground = Find<GuiImage>( mc_lightBGName );

					// Uses a typed row if the layout already has one. Otherwise the plain child is
					// taken out and re-added wrapped as a PermissionRow.
					m_defaultRowPanel = Find<PermissionRow>( PermissionRow.ms_PanelName );

					if( m_defaultRowPanel == null )
					{
						GuiPanel defaultRow = Find<GuiPanel>( PermissionRow.ms_PanelName );
						RemoveChild( defaultRow );
						m_defaultRowPanel = new PermissionRow( defaultRow );
						AddChild( m_defaultRowPanel );
					}
					m_defaultRowPanel.IsRendered = false;

					// The backgrounds are hidden as children because Draw paints them by hand
					// behind each row.
					m_darkRowBackground.IsRendered = false;
					m_lightRowBackground.IsRendered = false;

					InitializePermissionRows();
				}

				void InitializePermissionRows()
				{
					// Rows are spaced by the light background's height, and verticalPos tracks
					// each row's center. With height 40, the centers fall at 20, 60, 100…, and a
					// row of height 30 starts at 5, 45, 85….
					float verticalPos = m_lightRowBackground.SizeY * 0.5f;

					// One row per GuildOperation value. Row i is given operation i + 1, so a value
					// 0 gets no row.
					for( int i = 0; i < Enum.GetValues( typeof( GuildOperation ) ).Length; ++i )
					{
						PermissionRow row = new PermissionRow( m_defaultRowPanel ); 
						row.IsRendered = true;
						row.Permission = (GuildOperation)((UInt16)i+1);
						// Rows live in m_permissionRows, and each update, draw and mouse override
						// below forwards to them explicitly.
						row.Parent = this;
						m_permissionRows.Add( row );

						m_permissionRows[i].PositionY = verticalPos - m_permissionRows[i].SizeY * 0.5f;
						verticalPos += m_lightRowBackground.SizeY;
					}

					// Takes off the initial half-height offset, so the panel's height is the row
					// count times the light background's height. With four values and height 40
					// that is 160.
					SizeY = verticalPos - m_lightRowBackground.SizeY * 0.5f;
				}

				/// <summary>
				/// In the editor the template row and both backgrounds are shown, so they can be
				/// laid out.
				/// </summary>
				public override void EditorUpdate()
				{
					base.EditorUpdate();

					m_defaultRowPanel.IsRendered = true;

					m_darkRowBackground.IsRendered = true;
					m_lightRowBackground.IsRendered = true;
				}

				public override void Update()
				{
					base.Update();

					for( int i = 0; i < m_permissionRows.Count; ++i )
					{
						m_permissionRows[i].Update();
					}
				}

				public override void PeriodicUpdate()
				{
					base.PeriodicUpdate();

					for( int i = 0; i < m_permissionRows.Count; ++i )
					{
						m_permissionRows[i].PeriodicUpdate();
					}
				}

				public override void DoCaching()
				{
					base.DoCaching();

					for( int i = 0; i < m_permissionRows.Count; ++i )
					{
						m_permissionRows[i].DoCaching();
					}
				}

				public override void Draw()
				{
					base.Draw();
					// Clips all drawing to this panel's Rect. This keeps rows outside the panel
					// from showing, and it must be balanced by EndStencil.
					DrawElement.BeginStencil( Rect, true, false );


					Rect r = new Rect();
					r.x = Rect.x;
					r.y = Rect.y;

					// Backgrounds alternate starting with the dark image.
					bool isLightRow = false;

					for( int i = 0; i < m_permissionRows.Count; ++i )
					{
						GuiImage rowBG;
						if( isLightRow )
						{
							rowBG = m_lightRowBackground;
						}
						else
						{
							rowBG = m_darkRowBackground;
						}

						// Each background is stacked below the previous one, moving down by that
						// image's own height.
						r.width = rowBG.Rect.width;
						r.height = rowBG.Rect.height;

						DrawElement.DrawTexture( rowBG.Texture, r, rowBG.NineSliceEdge, rowBG.SourceRect, rowBG.OverlayColor, false );

						r.y += r.height;

						// Drawn after its background so the row's contents sit on top.
						m_permissionRows[i].Draw();

						isLightRow = !isLightRow;
					}

					DrawElement.EndStencil();
				}

				public override bool MouseDown(float2 position, KeyCode key)
				{
					for( int i = 0; i < m_permissionRows.Count; ++i )
					{
						// Only rows under the cursor get the press. The first row that handles it
						// stops the search, and the base panel gets it only if no row did.
						if( m_permissionRows[i].Contains( position ) )
						{
							if( m_permissionRows[i].MouseDown( position, key ) )
							{
								return true;
							}
						}
					}

					return base.MouseDown(position, key);
				}

				public override bool MouseUp(float2 position, KeyCode key)
				{
					for( int i = 0; i < m_permissionRows.Count; ++i )
					{
						if( m_permissionRows[i].Contains( position ) )
						{
							if( m_permissionRows[i].MouseUp( position, key ) )
							{
								return true;
							}
						}
					}

					return base.MouseUp(position, key);
				}

				public override bool MouseMove(float2 position, float2 previousPosition)
				{
					for( int i = 0; i < m_permissionRows.Count; ++i )
					{
						// Unlike the button handlers, there is no Contains test here. Every row
						// sees the move until one reports it handled.
						if( m_permissionRows[i].MouseMove( position, previousPosition ) )
						{
							return true;
						}
					}

					return base.MouseMove(position, previousPosition);
				}
			}

			public GuiRolePermissionsPanel(GuiPanel panel) : base(panel)
			{
				// The row panel sits inside the scroll panel's scroll children, so the same
				// wrap-and-replace is done through the scroll child calls.
				GuiScrollPanel scrollPanel = Find<GuiScrollPanel>( );
				GuiPermissionsRowPanel permissionsPanel = scrollPanel.FindScrollChild<GuiPermissionsRowPanel>();

				if( permissionsPanel == null )
				{
					GuiPanel rowPanel = scrollPanel.FindScrollChild<GuiPanel>( GuiPermissionsRowPanel.ms_PanelName );
					scrollPanel.RemoveScrollChild( rowPanel );
					permissionsPanel = new GuiPermissionsRowPanel( rowPanel );
					scrollPanel.AddScrollChild( permissionsPanel );
				}
			}
		}

		/// <summary>
		/// Set by Initialize, which every constructor calls. HasFocus depends on it.
		/// </summary>
		private GuiRoleNamingPanel rolePanel;
		public GuiWingsManagementPanel() : base(UseInGuiEditor.GetDefaultLayout<GuiWingsManagementPanel>()) { Initialize(); }
		public GuiWingsManagementPanel(GuiWingsManagementPanel copy) : base (copy) { Initialize(); }
		public GuiWingsManagementPanel(JWingsManagementPanel json) : base (json) { Initialize(); } 
		public bool HasFocus()
		{
			return rolePanel.FocusedInput();
		}

		/// <summary>
		/// The copy constructor runs Initialize again, so the clone gets its own wrapped subpanels.
		/// </summary>
		public override GuiElementBase CloneElement() { return new GuiWingsManagementPanel(this); }
		public override JElementBase Convert2Json() { return new JWingsManagementPanel(this); }

		/// <summary>
		/// Must run after the base constructor has built the children from the layout. It wraps the
		/// rank naming and permission subpanels in place, keeping the typed panel if one is already
		/// present.
		/// </summary>
		void Initialize()
		{
			rolePanel = Find<GuiRoleNamingPanel>( );
			if( rolePanel == null )
			{
				GuiPanel role = Find<GuiPanel>( GuiRoleNamingPanel.ms_PanelName );
				RemoveChild( role );
				rolePanel = new GuiRoleNamingPanel( role );
				AddChild( rolePanel );
			}

			GuiRolePermissionsPanel rolePermissionsPanel = Find<GuiRolePermissionsPanel>( );
			if( rolePermissionsPanel == null )
			{
				GuiPanel permissions = Find<GuiPanel>( GuiRolePermissionsPanel.ms_PanelName );
				RemoveChild( permissions );
				rolePermissionsPanel = new GuiRolePermissionsPanel( permissions );
				AddChild( rolePermissionsPanel );
			}
		}
	}

}
