<%@ Application Inherits="MVC_MEGA_Project.MvcApplication" Language="C#" %>
