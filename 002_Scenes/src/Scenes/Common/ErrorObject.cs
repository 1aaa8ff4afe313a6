/*
 * Exception that carries an integer error type plus either a message string or an API type. Every
 * public constructor leaves appEnd false, so it has to be set afterwards through its setter.
 */
using UnityEngine;
using System;
using PrideRia;

namespace Scenes.Common {
	public class ErrorObject : System.ApplicationException {
		//=========================================================================
		public string errorString { get; set; }
		public int errorType { get; set; }
		public int apiType { get; set; }
		public bool appEnd { get; set; }
		//=========================================================================
		private ErrorObject()
		{
			// Private, so every outside construction must supply an error type.
			errorType = 0;
			errorString = null;
		}
		public ErrorObject(int type_)
		{
			errorType = type_;
			errorString = null;
			apiType = 0;
			appEnd = false;
		}
		public ErrorObject(int type_, string errorString_)
		{
			errorType = type_;
			errorString = errorString_;
			apiType = 0;
			appEnd = false;
		}
		public ErrorObject(int type_, int apiType_)
		{
			errorType = type_;
			errorString = null;
			apiType = apiType_;
			appEnd = false;
		}
	}
}
