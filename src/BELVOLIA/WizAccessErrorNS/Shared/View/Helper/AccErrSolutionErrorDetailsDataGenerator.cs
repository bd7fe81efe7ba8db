/*
 * Turns a network error code into a three-picture diagram model for a solution page. The one
 * static method, GenerateData, creates a VMDAccErrSolutionErrorDetailsControl and sets a picture
 * and an overlay state for each of three slots (Image0, Image1, Image2) and for the two line
 * pieces between them. A zero error code blanks the diagram. Otherwise a non-zero additional error
 * code, or else the error code checked through two long if/else chains, picks the layout. The wlan
 * flag changes some pictures and line pieces for a few codes. Nothing is shared between calls;
 * each call builds and returns its own object.
 */
using System;
using System.Windows;


using ObmeRia.View;
using ObmeRia.View.Controls;

namespace WizAccessErrorNS.Shared.View.Helper {
	/// <summary>
	/// Holds no fields and has only a static method, so calls carry no state from one to the next
	/// and the class needs no instance.
	/// </summary>
	class AccErrSolutionErrorDetailsDataGenerator {

		
		/// <summary>
		/// Every property has a matching ...State property that sets its overlay (Nothing, X or
		/// Attention). Checks run in this order: errcode zero first, then a non-zero addiError,
		/// then the code lists. Example: errcode L1000, addiError zero, wlan true gives WLAN, then
		/// a LAN line, then RAS_Verbindung, then a LAN line, then WLANRouter, with every overlay
		/// Nothing; the second chain then matches nothing and leaves that result alone.
		/// </summary>
		public static VMDAccErrSolutionErrorDetailsControl GenerateData(ErrorCode errcode, ErrorCode addiError , bool wlan)
		{



			
			// The model is created before any branch, so every path returns this same instance,
			// and any property no branch sets keeps the value the constructor gave it.
			VMDAccErrSolutionErrorDetailsControl ret = new VMDAccErrSolutionErrorDetailsControl();
			// This compares the enum with its zero value, and it runs before addiError is looked
			// at. So with errcode zero an additional error code is ignored and all five slots are
			// set to Nothing.
			if (errcode == 0)
			{
				ret.Image0 = SolutionErrorDetailsImage.Nothing;
				ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
				// Both arms set the same values, so wlan does not change the blank layout.
				if (wlan)
				{
					ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.Nothing;
					ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
					ret.Image1 = SolutionErrorDetailsImage.Nothing;
				}
				else
				{
					ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.Nothing;
					ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
					ret.Image1 = SolutionErrorDetailsImage.Nothing;
				}
				ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
				ret.Image2 = SolutionErrorDetailsImage.Nothing;
				ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
				// The second line piece is cleared as well, so no part of the diagram is left with
				// a picture or an overlay.
				ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.Nothing;
				ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
			}
			else
			{
				// A non-zero additional code wins over whatever errcode names: none of the
				// specific code branches below run in this case, and the layout is fixed.
				if (addiError != 0) //additional Error
				{
					ret.Image0 = SolutionErrorDetailsImage.WLAN;
					ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
					// Both arms set the same values, so the result here does not depend on wlan.
					if (wlan)
					{
						ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
						ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
						ret.Image1 = SolutionErrorDetailsImage.LANRouter;
					}
					else
					{
						ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
						ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
						ret.Image1 = SolutionErrorDetailsImage.LANRouter;
					}
					// Two X overlays here, on the LANRouter picture and on the LAN line after it.
					// Those are the same marks the RouterProxy and License Server branches set.
					ret.Image1State = SolutionErrorDetailsOverlayState.X;
					ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
					ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.X;
					ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
					ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
				}
				else
				{
					// First of two separate chains. It has no final else, so after it ends,
					// control always goes on to the second chain that begins with the L4000A test.
					// Each pair here joins an L code and a W code that share one layout.
					if (errcode == ErrorCode.L0000 || errcode == ErrorCode.W0000)
					{//WAN/LAN Setting OK
						ret.Image0 = SolutionErrorDetailsImage.WLAN;
						ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
						// Both arms set the same values, so wlan has no effect on this layout.
						if (wlan)
						{
							ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
							ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
							ret.Image1 = SolutionErrorDetailsImage.LANRouter;
						}
						else
						{
							ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
							ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
							ret.Image1 = SolutionErrorDetailsImage.LANRouter;
						}
						// All five overlays in this branch are Nothing, so the full WLAN, router
						// and Weltkugel chain is drawn with no marks.
						ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
						ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
						ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
						ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
						ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
					}

					else
						if (errcode == ErrorCode.L1000 || errcode == ErrorCode.W1000)
						{ //Modem
							ret.Image0 = SolutionErrorDetailsImage.WLAN;
							ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
							// This branch uses a LAN line piece where the settings-OK branch uses
							// KachelHoriLine. Its middle picture is RAS_Verbindung, not LANRouter.
							ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.LAN;
							ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
							ret.Image1 = SolutionErrorDetailsImage.RAS_Verbindung;
							ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
							// Only the last picture depends on wlan: WLANRouter when it is true,
							// OwnPC when it is false. The rest of the layout is the same either
							// way.
							if (wlan)
							{
								ret.Image2 = SolutionErrorDetailsImage.WLANRouter;
							}
							else
							{
								ret.Image2 = SolutionErrorDetailsImage.OwnPC;
							}
							ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
							ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
							ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
						}

						else
							if (errcode == ErrorCode.L2000 || errcode == ErrorCode.W2000) //DHCP Server
							{
								// Here wlan picks the first picture instead of the last:
								// WLANRouter or OwnPC goes into Image0.
								if (wlan)
								{
									ret.Image0 = SolutionErrorDetailsImage.WLANRouter;
								}
								else
								{
									ret.Image0 = SolutionErrorDetailsImage.OwnPC;
								}
								ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
								// Both arms set the same line piece and middle picture, so this
								// second wlan check changes nothing.
								if (wlan)
								{
									ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.LAN;
									ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
									ret.Image1 = SolutionErrorDetailsImage.RAS_Verbindung;
								}
								else
								{
									ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.LAN;
									ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
									ret.Image1 = SolutionErrorDetailsImage.RAS_Verbindung;
								}
								ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
								// Image2 and the second line piece are cleared, so only two
								// pictures and one line piece show for these codes.
								ret.Image2 = SolutionErrorDetailsImage.Nothing;
								ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
								ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.Nothing;
								ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
							}

							else
								if (errcode == ErrorCode.L3000 || errcode == ErrorCode.W3000)
								{ //DNS
									// Sets exactly the same properties as the DHCP Server branch
									// above. wlan picks Image0, and Image2 and the second line
									// piece are blanked.
									if (wlan)
									{
										ret.Image0 = SolutionErrorDetailsImage.WLANRouter;
									}
									else
									{
										ret.Image0 = SolutionErrorDetailsImage.OwnPC;
									}
									ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
									ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.LAN;
									ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
									ret.Image1 = SolutionErrorDetailsImage.RAS_Verbindung;
									ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
									ret.Image2 = SolutionErrorDetailsImage.Nothing;
									ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
									ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.Nothing;
									ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
								}

				
				// Second chain, reached on every call where errcode is non-zero and addiError is
				// zero, even after the first chain has matched. None of the code names tested in
				// it appear in the first chain.
				if (errcode == ErrorCode.L4000A || errcode == ErrorCode.L4000B)
				{//Gateway-setting
					ret.Image0 = SolutionErrorDetailsImage.WLAN;
					ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
					ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.LAN;
					// All three pictures stay unmarked and both LAN line pieces get X. This is
					// also the only branch with OwnPC in the middle and LANRouter in Image2.
					ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.X;
					ret.Image1 = SolutionErrorDetailsImage.OwnPC;
					ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
					ret.Image2 = SolutionErrorDetailsImage.LANRouter;
					ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
					ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
					ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.X;

				}

				else
					if (errcode == ErrorCode.L5200 || errcode == ErrorCode.W4000 || errcode == ErrorCode.W5330)
					{ //Setting of IPAddress Obtain From
						// wlan chooses both Image0 and the kind of line piece. When true, it uses
						// WLANRouter with KachelHoriLine pieces; when false, OwnPC with LAN
						// pieces. Example, wlan false: OwnPC, LAN, RAS_Verbindung, LAN, LANRouter.
						if (wlan)
						{
							ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
							ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
							ret.Image0 = SolutionErrorDetailsImage.WLANRouter;
							ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.KachelHoriLine;
							ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
							ret.Image2 = SolutionErrorDetailsImage.LANRouter;
							ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
						}
						else
						{
							ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.LAN;
							ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
							ret.Image0 = SolutionErrorDetailsImage.OwnPC;
							ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
							ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
							ret.Image2 = SolutionErrorDetailsImage.LANRouter;
							ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
						}
						// These are set after the wlan split because both arms need the same
						// values: an unmarked first picture and RAS_Verbindung in the middle.
						ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
						ret.Image1 = SolutionErrorDetailsImage.RAS_Verbindung;
						ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
					}
					else
						if (errcode == ErrorCode.L6210)
						{ //Gateway updateDNS
							// Same shape as the Modem branch except for Image2, and it does not
							// depend on wlan.
							ret.Image0 = SolutionErrorDetailsImage.WLAN;
							ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
							ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.LAN;
							ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
							ret.Image1 = SolutionErrorDetailsImage.RAS_Verbindung;
							ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
							// Image2 gets KachelHoriWLANLine here. The L6220 branch puts the same
							// value into Image1.
							ret.Image2 = SolutionErrorDetailsImage.KachelHoriWLANLine;
							ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
							ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
							ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
						}
						else
							if (errcode == ErrorCode.W5220A || errcode == ErrorCode.W5220B)
							{

								// When wlan is false, Image0 and both line pieces with their line
								// states are not set in this branch. They keep the values the new
								// model was constructed with. Only their overlay state Image0State
								// is set below.
								if (wlan)
								{
									ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
									ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
									ret.Image0 = SolutionErrorDetailsImage.WLANRouter;
									ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.KachelHoriLine;
									ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
								}
								ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
								ret.Image1 = SolutionErrorDetailsImage.RAS_Verbindung;
								ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
								// Both Image1 and Image2 show RAS_Verbindung, and no slot gets an
								// overlay.
								ret.Image2 = SolutionErrorDetailsImage.RAS_Verbindung;
								ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
							}
							else
								if (errcode == ErrorCode.W5320A || errcode == ErrorCode.W5320B || errcode == ErrorCode.W5320C)
								{

									// Same shape as the W5220 branch, with the same wlan-only
									// assignments. The one difference is that Image2 is LANRouter
									// instead of RAS_Verbindung.
									if (wlan)
									{
										ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
										ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
										ret.Image0 = SolutionErrorDetailsImage.WLANRouter;
										ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.KachelHoriLine;
										ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
									}
									ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
									ret.Image1 = SolutionErrorDetailsImage.RAS_Verbindung;
									ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
									ret.Image2 = SolutionErrorDetailsImage.LANRouter;
									ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
								}
								else
									if (errcode == ErrorCode.W5310)
									{

										// Sets exactly the same properties as the W5320 branch,
										// including leaving Image0 and the line pieces unset when
										// wlan is false.
										if (wlan)
										{
											ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
											ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
											ret.Image0 = SolutionErrorDetailsImage.WLANRouter;
											ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.KachelHoriLine;
											ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
										}
										ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
										ret.Image1 = SolutionErrorDetailsImage.RAS_Verbindung;
										ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
										ret.Image2 = SolutionErrorDetailsImage.LANRouter;
										ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
									}
									else
				if(errcode == ErrorCode.L9410A
				|| errcode == ErrorCode.L9410B
				|| errcode == ErrorCode.H9410A
				|| errcode == ErrorCode.H9410B
				|| errcode == ErrorCode.W8410A
				|| errcode == ErrorCode.W8410B)
									{ //DotNet Domain
										// From here down, most branches draw the same base layout:
										// WLAN, KachelHoriLine, LANRouter, LAN line, Weltkugel.
										// Those branches differ only in the overlays on LANRouter
										// and on the second line piece. For these six codes only
										// the router gets X.
										ret.Image0 = SolutionErrorDetailsImage.WLAN;
										ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
										// Both arms set the same values, as in every later branch
										// that draws this base layout.
										if (wlan)
										{
											ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
											ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
											ret.Image1 = SolutionErrorDetailsImage.LANRouter;
										}
										else
										{
											ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
											ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
											ret.Image1 = SolutionErrorDetailsImage.LANRouter;
										}
										ret.Image1State = SolutionErrorDetailsOverlayState.X;
										ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
										ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
										ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
										ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
									}

				else
						if (errcode == ErrorCode.L9420
						|| errcode == ErrorCode.L9421
						|| errcode == ErrorCode.H9420
						|| errcode == ErrorCode.H9421
						|| errcode == ErrorCode.W8420
						|| errcode == ErrorCode.W8421)
										{ //License Server Domain Error no point in solution page 
											// Same base layout, but both the LANRouter picture and
											// the LAN line towards Weltkugel get X.
											ret.Image0 = SolutionErrorDetailsImage.WLAN;
											ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
											if (wlan)
											{
												ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
												ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
												ret.Image1 = SolutionErrorDetailsImage.LANRouter;
											}
											else
											{
												ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
												ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
												ret.Image1 = SolutionErrorDetailsImage.LANRouter;
											}
											// The X pair here matches the External Domain and
											// RouterProxy branches and the additional-error case.
											ret.Image1State = SolutionErrorDetailsOverlayState.X;
											ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
											ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.X;
											ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
											ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
										}
										else
											if (errcode == ErrorCode.L9422
											|| errcode == ErrorCode.W8422
											|| errcode == ErrorCode.H9422)
											{ //External Domain
												// Sets the same properties as the License Server
												// branch: X on LANRouter and on the second line
												// piece.
												ret.Image0 = SolutionErrorDetailsImage.WLAN;
												ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
												if (wlan)
												{
													ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
													ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
													ret.Image1 = SolutionErrorDetailsImage.LANRouter;
												}
												else
												{
													ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
													ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
													ret.Image1 = SolutionErrorDetailsImage.LANRouter;
												}
												ret.Image1State = SolutionErrorDetailsOverlayState.X;
												ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
												ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.X;
												ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
												ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
											}
											else
												if (errcode == ErrorCode.L9310
												|| errcode == ErrorCode.W8310
												|| errcode == ErrorCode.H9310) 
													{ //ISP Domain
														// Sets the same properties as the DotNet Domain
														// branch: X on LANRouter only, with the line to
														// Weltkugel unmarked.
														ret.Image0 = SolutionErrorDetailsImage.WLAN;
														ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
														if (wlan)
														{
															ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
															ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
															ret.Image1 = SolutionErrorDetailsImage.LANRouter;
														}
														else
														{
															ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
															ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
															ret.Image1 = SolutionErrorDetailsImage.LANRouter;
														}
														ret.Image1State = SolutionErrorDetailsOverlayState.X;
														ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
														ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
														ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
														ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
													}


													else
														if (errcode == ErrorCode.L8000A
														|| errcode == ErrorCode.L8000B
														|| errcode == ErrorCode.L8100
														|| errcode == ErrorCode.L8110
														|| errcode == ErrorCode.W7000A
														|| errcode == ErrorCode.W7000B
														|| errcode == ErrorCode.W7100
														|| errcode == ErrorCode.W7110) 
														{ //Routing
															// This is the reverse of the Proxy and Firewall
															// marks. The router stays unmarked and only the LAN
															// line towards Weltkugel carries X.
															ret.Image0 = SolutionErrorDetailsImage.WLAN;
															ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
															if (wlan)
															{
																ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
																ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
																ret.Image1 = SolutionErrorDetailsImage.LANRouter;
															}
															else
															{
																ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
																ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
																ret.Image1 = SolutionErrorDetailsImage.LANRouter;
															}
															ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
															ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
															ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.X;
															ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
															ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
														}
														else
															if (errcode == ErrorCode.L8200
															|| errcode == ErrorCode.L9100
															|| errcode == ErrorCode.H9100
															|| errcode == ErrorCode.W7200
															|| errcode == ErrorCode.W8100) 
																{ //Proxy
																	// Only LANRouter gets X here. The Firewall and ISP
																	// Domain branches set this same overlay pattern.
																	ret.Image0 = SolutionErrorDetailsImage.WLAN;
																	ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
																	if (wlan)
																	{
																		ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
																		ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
																		ret.Image1 = SolutionErrorDetailsImage.LANRouter;
																	}
																	else
																	{
																		ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
																		ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
																		ret.Image1 = SolutionErrorDetailsImage.LANRouter;
																	}
																	ret.Image1State = SolutionErrorDetailsOverlayState.X;
																	ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
																	ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
																	ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
																	ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
																}
																else
																	if (errcode == ErrorCode.L7200
																	|| errcode == ErrorCode.W6200)
																	{ //RouterProxy
																		// Both LANRouter and the line after it get X,
																		// matching the License Server and External Domain
																		// branches.
																		ret.Image0 = SolutionErrorDetailsImage.WLAN;
																		ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
																		if (wlan)
																		{
																			ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
																			ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
																			ret.Image1 = SolutionErrorDetailsImage.LANRouter;
																		}
																		else
																		{
																			ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
																			ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
																			ret.Image1 = SolutionErrorDetailsImage.LANRouter;
																		}
																		ret.Image1State = SolutionErrorDetailsOverlayState.X;
																		ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
																		ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.X;
																		ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
																		ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
																	}
																	else
																		if (errcode == ErrorCode.L7310A
																		|| errcode == ErrorCode.L7310B
																		|| errcode == ErrorCode.W6310A
																		|| errcode == ErrorCode.W6310B) 
																				{ //Firewall
																					// Router-only X, the same properties as the Proxy
																					// branch.
																					ret.Image0 = SolutionErrorDetailsImage.WLAN;
																					ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
																					if (wlan)
																					{
																						ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
																						ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
																						ret.Image1 = SolutionErrorDetailsImage.LANRouter;
																					}
																					else
																					{
																						ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
																						ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
																						ret.Image1 = SolutionErrorDetailsImage.LANRouter;
																					}
																					ret.Image1State = SolutionErrorDetailsOverlayState.X;
																					ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
																					ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
																					ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
																					ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
																				}
																				else
																					if (errcode == ErrorCode.L6330)
																										{ //Automatic proxy
																											// This branch uses the Attention overlay on the
																											// first picture, and no other branch does that.
																											ret.Image0 = SolutionErrorDetailsImage.WLAN;
																											ret.Image0State = SolutionErrorDetailsOverlayState.Attention;
																											// Both arms pick KachelHoriLine, so wlan does not
																											// change the line piece.
																											if (wlan)
																											{
																												ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
																											}
																											else
																											{
																												ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
																											}
																											// The first line piece gets X. Everything after it
																											// is cleared below, so only Image0 and one line
																											// piece show.
																											ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.X;
																											ret.Image1 = SolutionErrorDetailsImage.Nothing;
																											ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
																											ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.Nothing;
																											ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Nothing;
																											ret.Image2 = SolutionErrorDetailsImage.Nothing;
																											ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
																										}
																									
				else
							if (errcode == ErrorCode.L6220)
				{ //check next DNS Settings
					// The layout is not drawn from the base layout: a LAN line leads to
					// KachelHoriWLANLine as the middle picture. Only the second line piece carries
					// X.
					ret.Image0 = SolutionErrorDetailsImage.WLAN;
					ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
					ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.LAN;
					ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
					ret.Image1 = SolutionErrorDetailsImage.KachelHoriWLANLine;
					ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
					ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
					ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
					ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
					ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.X;
				}
							else
							if (errcode == ErrorCode.H1040A
							|| errcode == ErrorCode.H1040B)
								{ //cloud ssv
									// Base layout again, with the router unmarked and Attention
									// only on the line piece towards Weltkugel.
									ret.Image0 = SolutionErrorDetailsImage.WLAN;
									ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
									if (wlan)
									{
										ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
										ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
										ret.Image1 = SolutionErrorDetailsImage.LANRouter;
									}
									else
									{
										ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
										ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
										ret.Image1 = SolutionErrorDetailsImage.LANRouter;
									}
									ret.Image1State = SolutionErrorDetailsOverlayState.Nothing;
									ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
									ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Attention;
									ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
									ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
								}
								else
									if (errcode == ErrorCode.H1001
									|| errcode == ErrorCode.H1002
									|| errcode == ErrorCode.H1005
									|| errcode == ErrorCode.H1007
									|| errcode == ErrorCode.H1010
									|| errcode == ErrorCode.H1011
									|| errcode == ErrorCode.H1012
									|| errcode == ErrorCode.H1020
									|| errcode == ErrorCode.H1025
									|| errcode == ErrorCode.H1030
									|| errcode == ErrorCode.H1040A
									|| errcode == ErrorCode.H1040B
									|| errcode == ErrorCode.H1045
									|| errcode == ErrorCode.H1050
									|| errcode == ErrorCode.H1052
									|| errcode == ErrorCode.H1100) 
										{ //Environment
											// Base layout with Attention on both LANRouter and the
											// following LAN line, where other branches use X.
											ret.Image0 = SolutionErrorDetailsImage.WLAN;
											ret.Image0State = SolutionErrorDetailsOverlayState.Nothing;
											if (wlan)
											{
												ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
												ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
												ret.Image1 = SolutionErrorDetailsImage.LANRouter;
											}
											else
											{
												ret.LineImage0to_LineImage1 = SolutionErrorDetailsImage.KachelHoriLine;
												ret.LineImage0to_LineImage1State = SolutionErrorDetailsOverlayState.Nothing;
												ret.Image1 = SolutionErrorDetailsImage.LANRouter;
											}
											// These two Attention overlays set this branch apart
											// from the cloud ssv branch, which marks only the
											// line.
											ret.Image1State = SolutionErrorDetailsOverlayState.Attention;
											ret.LineImage1to_LineImage2 = SolutionErrorDetailsImage.LAN;
											ret.LineImage1to_LineImage2State = SolutionErrorDetailsOverlayState.Attention;
											ret.Image2 = SolutionErrorDetailsImage.Weltkugel;
											ret.Image2State = SolutionErrorDetailsOverlayState.Nothing;
										}
				}
			}
			// If errcode is non-zero, addiError is zero and no listed code matches, nothing is set
			// and the new model is returned as the constructor left it.
			return ret;
        }
	}
}
