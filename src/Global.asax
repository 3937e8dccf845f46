<%@ Application Language="C#" Inherits="FenviTec.Publisher.WebUI.App.GlobalBase" %>
